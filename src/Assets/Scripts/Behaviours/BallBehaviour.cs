using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public class BallBehaviour : MonoBehaviour
    {
        public BallType BallType;
        /// <summary>
        /// Set by Ball from the magnitude of its impulse; the ball keeps this speed whatever it
        /// bounces off.
        /// </summary>
        public float Speed;
        public Rigidbody2D Rigidbody2D;
        public CircleCollider2D CircleCollider2D;
        public ParticleSystem Fx;

        private void FixedUpdate()
        {
            if (Rigidbody2D == null)
                return;
            var velocity = Rigidbody2D.velocity;
            // A still ball stays still: there is no direction to keep.
            if (velocity.sqrMagnitude <= 0f)
                return;
            Rigidbody2D.velocity = velocity.normalized * Speed;
        }
    }
}
