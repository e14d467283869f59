// Working replacement for DOTween in this project: chained tween settings and the engine-object shortcuts.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Loops can be changed here at any time, and a running tween follows the new count,
        /// whereas DOTween's SetLoops has no effect once the tween has started.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.Loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.LoopType = loopType;
            return tween.SetLoops(loops);
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.EaseType = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.Delay = delay;
            return tween;
        }

        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.IsIndependentUpdate = isIndependentUpdate;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.CompleteCallback = action;
            return tween;
        }

        public static T OnKill<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.KillCallback = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(() => target.color, color => target.color = color, endValue, duration, target);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Fade(() => target.color, color => target.color = color, endValue, duration, target);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Create(() => target.fillAmount, value => target.fillAmount = value,
                Mathf.Clamp01(endValue), duration, DOTween.Lerp, target);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Create(() => target.anchoredPosition.x, x =>
            {
                var position = target.anchoredPosition;
                position.x = x;
                target.anchoredPosition = position;
            }, endValue, duration, DOTween.Lerp, target);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.Create(() => target.sizeDelta, value => target.sizeDelta = value, endValue, duration,
                DOTween.Lerp, target);
        }

        // A decaying oscillation along punch that ends where it began; elasticity scales the swings back.
        public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration,
            int vibrato = 10, float elasticity = 1f)
        {
            var start = Vector2.zero;
            return Progress(() => start = target.anchoredPosition, p =>
            {
                var swing = Mathf.Sin(p * Mathf.Max(1, vibrato) * Mathf.PI) * (1f - p);
                target.anchoredPosition = start + punch * (swing < 0f ? swing * Mathf.Clamp01(elasticity) : swing);
            }, duration, target);
        }

        /// <summary>
        /// None of these shortcuts takes a snapping argument here; DOTween's DOMove, DOLocalMove,
        /// DOAnchorPosX, DOSizeDelta and DOPunchAnchorPos accept one that rounds values to whole
        /// numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create(() => target.position, value => target.position = value, endValue, duration,
                DOTween.Lerp, target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Create(() => target.localPosition, value => target.localPosition = value, endValue,
                duration, DOTween.Lerp, target);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        // Fast: the shortest way; FastBeyond360: euler angles from the current ones to endValue;
        // *AxisAdd: endValue is added to the start rotation, in world or local axes.
        private static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            void Set(Quaternion value)
            {
                if (local)
                    target.localRotation = value;
                else
                    target.rotation = value;
            }

            Quaternion Get() => local ? target.localRotation : target.rotation;

            if (mode == RotateMode.Fast)
                return DOTween.Create(Get, Set, Quaternion.Euler(endValue), duration, Quaternion.Slerp, target);
            return DOTween.Create(() => Get().eulerAngles, value => Set(Quaternion.Euler(value)), endValue,
                duration, DOTween.Lerp, target);
        }

        // A 0 to 1 tween that calls begin when it starts.
        private static Tweener Progress(Action begin, Action<float> apply, float duration, Object target)
        {
            return DOTween.Create(() =>
            {
                begin();
                return 0f;
            }, apply, 1f, duration, DOTween.Lerp, target);
        }

        private static Tweener Fade(Func<Color> get, Action<Color> set, float endValue, float duration, Object target)
        {
            return DOTween.Create(() => get().a, a =>
            {
                var color = get();
                color.a = a;
                set(color);
            }, endValue, duration, DOTween.Lerp, target);
        }
    }
}
