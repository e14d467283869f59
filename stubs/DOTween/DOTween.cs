// Working replacement for DOTween in this project: the tween factory, the engine hook that advances tweens, eases.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static readonly List<Tween> _running = new List<Tween>();
        private static DOTweenComponent _component;

        /// <summary>
        /// Only float, Vector2, Vector3 and Color overloads exist here; DOTween's To also covers
        /// int, double, Vector4, Quaternion, Rect and string values, among others.
        /// </summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Create(getter, setter, endValue, duration, Lerp);
        }

        public static Tweener To(Func<Vector2> getter, Action<Vector2> setter, Vector2 endValue, float duration)
        {
            return Create(getter, setter, endValue, duration, Lerp);
        }

        public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Create(getter, setter, endValue, duration, Lerp);
        }

        public static Tweener To(Func<Color> getter, Action<Color> setter, Color endValue, float duration)
        {
            return Create(getter, setter, endValue, duration, (a, b, p) => new Color(Lerp(a.r, b.r, p),
                Lerp(a.g, b.g, p), Lerp(a.b, b.b, p), Lerp(a.a, b.a, p)));
        }

        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float p) => a + (b - a) * p;

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float p) => a + (b - a) * p;

        public static Sequence Sequence()
        {
            return Register(new Sequence(), null);
        }

        internal static Tweener Create<T>(Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, UnityEngine.Object target = null)
        {
            return Register(new ValueTweener<T>(getter, setter, endValue, duration, lerp), target);
        }

        // The first tween (or the first after the scene was reset) creates the hidden object whose
        // Update drives all tweens; tweens of a destroyed driver are dropped.
        private static T Register<T>(T tween, UnityEngine.Object target) where T : Tween
        {
            if (_component == null)
            {
                _tweens.Clear();
                _component = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            tween.Target = target;
            tween.CreatedFrame = Time.frameCount;
            _tweens.Add(tween);
            return tween;
        }

        // Advances the running top-level tweens created before this frame; nested ones follow their sequence.
        internal static void Update()
        {
            _running.Clear();
            _running.AddRange(_tweens);
            foreach (var tween in _running)
            {
                if (tween.Killed || tween.Paused || tween.Parent != null || tween.CreatedFrame == Time.frameCount)
                    continue;
                if (tween.TargetDestroyed)
                    tween.Kill();
                else
                    tween.Advance(tween.IsIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            _tweens.RemoveAll(tween => tween.Killed || tween.Parent != null);
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update();
        }
    }

    internal static class Eases
    {
        public static float Evaluate(Ease ease, float p)
        {
            if (ease == Ease.Linear)
                return p;
            if (ease == Ease.Unset)
                ease = Ease.OutQuad;
            var family = ((int)ease - 2) / 3;
            switch (((int)ease - 2) % 3)
            {
                case 0:
                    return In(family, p);
                case 1:
                    return 1f - In(family, 1f - p);
                default:
                    return p < 0.5f ? In(family, 2f * p) / 2f : 1f - In(family, 2f - 2f * p) / 2f;
            }
        }

        private static float In(int family, float p)
        {
            switch (family)
            {
                case 0:
                    return 1f - MathF.Cos(p * MathF.PI / 2f);
                case 1:
                    return p * p;
                default:
                    return p * p * p;
            }
        }
    }
}
