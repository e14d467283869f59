/*
 * Wraps one instantiated ball prefab and its BallBehaviour, giving game logic its type, position,
 * point hit test and removal.
 */
using Assets.Scripts.Behaviours;
using AltaVik.Provider;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Model {
    public class Ball : IBall {
        private readonly BallBehaviour _ballBehaviour;

        public Ball(IPrefabProvider prefabProvider, Vector2 position, Vector2 impulse, string id) {
            _ballBehaviour = Object.Instantiate(prefabProvider.GetPrefab(id),
                position, Quaternion.identity).GetComponent<BallBehaviour>();

            SetImpulse(impulse);
        }

        public BallType BallType => _ballBehaviour.BallType;

        public Vector2 Position {
            get => _ballBehaviour.transform.position;
            set => _ballBehaviour.transform.position = value;
        }

        /// <summary>
        /// Stores the impulse length as Speed and applies the vector as a one-off impulse, so
        /// calling this again adds to the current velocity rather than replacing it.
        /// </summary>
        public void SetImpulse(Vector2 vector) {
            _ballBehaviour.Speed = vector.magnitude;
            _ballBehaviour.Rigidbody2D.AddForce(vector, ForceMode2D.Impulse);
        }

        public bool Overlaped(Vector2 pos) {
            return _ballBehaviour.CircleCollider2D.OverlapPoint(pos);
        }

        public void Dispose() {
            Object.Destroy(_ballBehaviour.gameObject);
        }

        /// <summary>
        /// Matches against the wrapped GameObject, so an object from a physics callback can be
        /// traced back to this Ball.
        /// </summary>
        public bool Equals(GameObject other) {
            return _ballBehaviour.gameObject == other;
        }
    }
}
