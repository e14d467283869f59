// Working replacement for DOTween in this project: tweens (Tween, Tweener, Sequence), their settings and enums.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// There is no Incremental member here; DOTween's LoopType also has Incremental, which carries
    /// on from each loop's end.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only two modes exist here; DOTween's RotateMode also has WorldAxisAdd and LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    // Families of three (In, Out, InOut) follow Linear; Eases.Evaluate relies on this order.
    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        /// <summary>
        /// Only the Sine, Quad and Cubic families exist here; DOTween's Ease also has Quart, Quint,
        /// Expo, Circ, Elastic, Back, Bounce and Flash eases, among others.
        /// </summary>
        InCubic, OutCubic, InOutCubic
    }

    public abstract class Tween
    {
        internal float Delay;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal Ease EaseType;
        internal bool IsIndependentUpdate;
        internal TweenCallback CompleteCallback;
        internal TweenCallback KillCallback;
        internal Sequence Parent;
        internal UnityEngine.Object Target;
        internal bool Killed;
        internal bool Paused;
        internal bool Completed;
        internal bool Started;
        internal int CreatedFrame;
        // Tolerance for the float sums of frame steps: 50 steps of 0.02 reach 1 second.
        internal const float Epsilon = 1e-4f;
        private float _elapsed;

        // Length of one loop.
        internal abstract float Duration { get; }

        internal float FullDuration => Loops < 0 ? float.PositiveInfinity : Duration * Loops;

        internal bool TargetDestroyed => !ReferenceEquals(Target, null) && Target == null;

        // Puts the tween at time t of its own timeline (delay excluded).
        internal abstract void Goto(float t, bool callbacks);

        // Puts every started value back to its start value.
        internal abstract void RewindValues();

        // Maps time t to the loop it falls in and the position inside that loop (yoyo loops mirrored).
        internal void Map(float t, out int loop, out float position)
        {
            var duration = Duration;
            if (duration <= 0f || t >= FullDuration)
            {
                loop = Math.Max(Loops, 1) - 1;
                position = duration;
            }
            else
            {
                loop = (int)(t / duration);
                position = t - loop * duration;
            }
            if (LoopType == LoopType.Yoyo && loop % 2 == 1)
                position = duration - position;
        }

        internal void Advance(float deltaTime)
        {
            _elapsed += deltaTime;
            if (_elapsed < Delay)
                return;
            var t = _elapsed - Delay;
            var done = t >= FullDuration - Epsilon;
            Goto(done ? FullDuration : t, true);
            if (done && !Killed)
                Finish();
        }

        private void Finish()
        {
            Completed = true;
            CompleteCallback?.Invoke();
            if (Completed && !Killed)
                Kill();
        }

        public void Kill(bool complete = false)
        {
            if (Killed)
                return;
            if (complete && Loops >= 0)
            {
                Goto(FullDuration, false);
                Completed = true;
                CompleteCallback?.Invoke();
                if (Killed)
                    return;
            }
            Killed = true;
            (this as Sequence)?.KillChildren();
            KillCallback?.Invoke();
        }

        public void Complete()
        {
            if (Killed || Loops < 0)
                return;
            Goto(FullDuration, false);
            Finish();
        }

        public void Rewind()
        {
            if (Killed)
                return;
            RewindValues();
            _elapsed = 0f;
            Completed = false;
            Paused = true;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            EaseType = Ease.OutQuad;
        }
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;
        private readonly T _end;
        private readonly float _duration;
        private readonly Func<T, T, float, T> _lerp;
        private T _start;

        public ValueTweener(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter;
            _setter = setter;
            _end = end;
            _duration = duration;
            _lerp = lerp;
        }

        internal override float Duration => _duration;

        internal override void Goto(float t, bool callbacks)
        {
            if (TargetDestroyed)
                return;
            if (!Started)
            {
                Started = true;
                _start = _getter();
            }
            Map(t, out var loop, out var position);
            var progress = _duration > 0f ? Eases.Evaluate(EaseType, position / _duration) : 1f;
            _setter(_lerp(_start, _end, progress));
        }

        internal override void RewindValues()
        {
            if (Started && !TargetDestroyed)
                _setter(_start);
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public Tween Tween;
            public TweenCallback Callback;
            public float Start;
            public float Length;
            public float Last = -1f;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _duration;
        private float _lastStart;
        private float _time;
        private int _loop;
        private bool _fresh = true;

        internal Sequence()
        {
            EaseType = Ease.Linear;
        }

        internal override float Duration => _duration;

        public Sequence Append(Tween tween)
        {
            return Insert(_duration, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Insert(_lastStart, tween);
        }

        /// <summary>
        /// Insert is private here, whereas DOTween's Sequence offers a public Insert along with
        /// Prepend, PrependInterval and InsertCallback.
        /// </summary>
        private Sequence Insert(float atPosition, Tween tween)
        {
            tween.Parent = this;
            if (tween.Loops < 0)
                tween.Loops = 1;
            var item = new Item { Tween = tween, Start = atPosition + tween.Delay, Length = tween.FullDuration };
            _items.Add(item);
            _lastStart = atPosition;
            _duration = Math.Max(_duration, item.Start + item.Length);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            _duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add(new Item { Callback = callback, Start = _duration });
            return this;
        }

        internal override void Goto(float t, bool callbacks)
        {
            Started = true;
            Map(t, out var loop, out var position);
            if (loop < _loop)
                _loop = loop;
            while (_loop < loop && !Killed)
            {
                Render(LoopType == LoopType.Yoyo && _loop % 2 == 1 ? 0f : _duration, callbacks);
                _loop++;
                if (LoopType != LoopType.Yoyo)
                {
                    Render(0f, false);
                    _fresh = true;
                }
            }
            if (!Killed)
                Render(position, callbacks);
        }

        // Moves the sequence's eased time to the given loop position: forward in insertion order (firing
        // the callbacks passed), backward in reverse order so earlier tweens' start values win.
        private void Render(float position, bool callbacks)
        {
            var time = _duration > 0f ? Mathf.Clamp01(Eases.Evaluate(EaseType, position / _duration)) * _duration : 0f;
            var from = _time;
            var fresh = _fresh;
            var forward = time >= from;
            _time = time;
            _fresh = false;
            for (var n = 0; n < _items.Count && !Killed; n++)
            {
                var item = _items[forward ? n : _items.Count - 1 - n];
                if (item.Callback != null)
                {
                    if (callbacks && forward && time + Epsilon >= item.Start && (fresh || item.Start > from + Epsilon))
                        item.Callback();
                    continue;
                }
                var tween = item.Tween;
                if (tween.Killed || !tween.Started && time + Epsilon < item.Start)
                    continue;
                var local = time - item.Start >= item.Length - Epsilon ? item.Length : Mathf.Max(0f, time - item.Start);
                if (local == item.Last)
                    continue;
                item.Last = local;
                tween.Goto(local, callbacks);
                if (forward && local >= item.Length && !tween.Completed)
                {
                    tween.Completed = true;
                    if (callbacks)
                        tween.CompleteCallback?.Invoke();
                }
            }
        }

        internal override void RewindValues()
        {
            for (var n = _items.Count - 1; n >= 0; n--)
            {
                var item = _items[n];
                if (item.Tween == null)
                    continue;
                item.Tween.RewindValues();
                item.Tween.Completed = false;
                item.Last = -1f;
            }
            _time = 0f;
            _loop = 0;
            _fresh = true;
        }

        internal void KillChildren()
        {
            foreach (var item in _items)
                item.Tween?.Kill();
        }
    }
}
