using System;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public class BossBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Shield segments are put under this transform and it turns about its local Y to bring
        /// a segment to the front.
        /// </summary>
        public Transform ShieldRoot;
        public Color Blue;
        public Color Green;
        public Color Red;
        public Material BossShieldMaterial;
        public GameObject Eyes;
        public ParticleSystem ExploseFx;

        /// <summary>
        /// Raised for every collider that enters the boss's trigger.
        /// </summary>
        public event Action<Collider2D> OnTrigger;

        private void OnTriggerEnter2D(Collider2D other)
        {
            var handler = OnTrigger;
            if (handler != null)
                handler(other);
        }
    }
}
