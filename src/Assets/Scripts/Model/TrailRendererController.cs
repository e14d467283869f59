/*
 * Wraps an instantiated TrailRenderer prefab so callers can move it, toggle it, read its first
 * trail point and overlap flag, and destroy it through Dispose.
 */
using Assets.Scripts.Behaviours;
using AltaVik.Provider;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public class TrailRendererController : ITrailRenderer
    {
        private TrailRendererBehaviour _trailRendererBehaviour;

        public TrailRendererController(IPrefabProvider prefabProvider)
        {
            _trailRendererBehaviour = GameObject.Instantiate(prefabProvider.GetPrefab("TrailRenderer")).GetComponent<TrailRendererBehaviour>();

        }

        public Vector2 Position
        {
            // Position is read from the transform and written through the behaviour's SetPosition.
            // The Vector2 drops the z coordinate.
            get { return _trailRendererBehaviour.transform.position; }
            set
            {
                _trailRendererBehaviour.SetPosition(value);
            }
        }

        public Vector2 End
        {
            get { return _trailRendererBehaviour.TrailRenderer.GetPosition(0); }
        }

        public bool Enabled
        {
            get { return _trailRendererBehaviour.TrailRenderer.enabled; }
            set { _trailRendererBehaviour.SetActive(value); }
        }

        public bool BallOverlap
        {
            get
            {
                return _trailRendererBehaviour.BallOverlap;
            }
        }

        public void Dispose()
        {
            // Destroys the instance, after which the other members can no longer be used.
            GameObject.Destroy(_trailRendererBehaviour.gameObject);
        }
    }
}
