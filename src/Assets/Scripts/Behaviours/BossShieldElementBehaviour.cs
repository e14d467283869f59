/*
 * A boss shield segment that can wobble briefly or fly off, fade and remove itself, both driven by
 * DOTween tweens. The two flags are shared between them: once destroying starts, later shakes and
 * destroy calls do nothing, and running shake tweens stop moving the segment. The shake origin is
 * kept across overlapping shakes so each wobble is measured from the same rest position.
 */
using Assets.Scripts.Model;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public class BossShieldElementBehaviour : MonoBehaviour
    {
        private const float FlyDistance = 1.5f;
        private const float FlyDuration = 0.4f;
        private const float ShakeDuration = 0.3f;
        private const float ShakeStrength = 0.1f;
        private const int ShakeSwings = 4;

        public BallType BallType;
        public SpriteRenderer SpriteRenderer;

        private bool _destroying;
        private bool _shaking;
        private Vector3 _shakeOrigin;

        /// <summary>
        /// The segment flies away along its forward (outward from the boss) while fading out, and
        /// its object is destroyed when the fade ends.
        /// </summary>
        public void DestroyAnimation()
        {
            // A second call is ignored, so only one fly-away sequence runs and Destroy is
            // scheduled once.
            if (_destroying)
                return;
            _destroying = true;

            var target = transform.position + transform.forward * FlyDistance;
            var color = SpriteRenderer.color;
            var clear = new Color(color.r, color.g, color.b, 0f);

            DOTween.Sequence()
                .Append(transform.DOMove(target, FlyDuration).SetEase(Ease.OutCubic))
                .Join(DOTween.To(() => SpriteRenderer.color, value =>
                {
                    // The tween can outlive the object, and Unity's overloaded == null check
                    // catches a destroyed segment before its renderer is touched.
                    if (this != null)
                        SpriteRenderer.color = value;
                }, clear, FlyDuration))
                .OnComplete(() =>
                {
                    if (this != null)
                        Destroy(gameObject);
                });
        }

        /// <summary>
        /// A short sideways wobble that dies down and ends where it began; a shake during a shake
        /// keeps the first one's starting point.
        /// </summary>
        public void Shake()
        {
            if (_destroying)
                return;
            // The rest position is captured only when no shake is running, so a shake started
            // mid-wobble does not adopt the current offset as its rest point.
            if (!_shaking)
                _shakeOrigin = transform.localPosition;
            _shaking = true;

            var origin = _shakeOrigin;
            var side = transform.localRotation * Vector3.right;
            var progress = 0f;

            DOTween.To(() => progress, value =>
                {
                    progress = value;
                    if (_destroying || this == null)
                        return;
                    // Four sine swings damped linearly to zero: at value 0.0625 the sine is 1 and
                    // the offset is 0.1 × 0.9375 = 0.09375; at value 1 the offset is 0.
                    var offset = Mathf.Sin(value * Mathf.PI * 2f * ShakeSwings) * ShakeStrength * (1f - value);
                    transform.localPosition = origin + side * offset;
                }, 1f, ShakeDuration)
                .OnComplete(() =>
                {
                    _shaking = false;
                    // A segment that is flying away keeps the position its move tween gives it.
                    if (_destroying || this == null)
                        return;
                    transform.localPosition = origin;
                });
        }
    }
}
