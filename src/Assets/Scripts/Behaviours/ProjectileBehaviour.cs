using Assets.Scripts.Model;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public class ProjectileBehaviour : MonoBehaviour
    {
        private const float FlyDuration = 0.5f;
        private const float DestroyDelay = 0.3f;

        public BallType BallType;
        public ParticleSystem Trail;

        /// <summary>
        /// Flies to the target in world space, keeping its own depth, and is destroyed a little
        /// after arriving so the trail can fade.
        /// </summary>
        public void Animate(Vector3 target)
        {
            target.z = transform.position.z;
            transform.DOMove(target, FlyDuration)
                .SetEase(Ease.InCubic)
                .OnComplete(() =>
                {
                    if (this != null)
                        Destroy(gameObject, DestroyDelay);
                });
        }

        public void StopEmmiting()
        {
            if (Trail != null)
                Trail.Stop();
        }
    }
}
