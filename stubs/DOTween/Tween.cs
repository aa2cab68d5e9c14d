// Stand-in for DOTween's core: tweens, tweeners and sequences, advanced each frame by the engine stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        public TweenCallback onComplete, onKill;
        public object target;
        public float timeScale = 1f;

        internal float duration, delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal bool independentUpdate, speedBased;
        internal bool active = true, started, complete;
        internal Sequence sequence;
        private float delayElapsed, position;
        private int completedLoops;

        internal Tween() => TweenManager.Add(this);

        /// <summary>Captures start and end values when the tween first runs (after its delay).</summary>
        internal virtual void Startup() { }

        /// <summary>Applies the eased progress of the current loop.</summary>
        internal abstract void ApplyProgress(float eased, int loopIndex);

        internal virtual float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

        internal void Advance(float dt)
        {
            if (!active || complete) return;
            if (!started)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                started = true;
                Startup();
            }
            position += dt;
            while (duration > 0f && position >= duration && (loops < 0 || completedLoops < loops - 1))
            {
                position -= duration;
                completedLoops++;
            }
            var finished = loops >= 0 && completedLoops >= loops - 1 && position >= duration;
            if (finished) position = duration;
            Apply();
            if (finished) Finish();
        }

        private void Apply()
        {
            var fraction = duration <= 0f ? 1f : Mathf.Clamp01(position / duration);
            ApplyProgress(EaseFunctions.Evaluate(ease, fraction), completedLoops);
        }

        private void Finish()
        {
            complete = true;
            if (onComplete != null) Engine.Guarded(() => onComplete());
            if (sequence == null) Kill(false);
        }

        /// <summary>Jumps to the end, applying the final values and calling OnComplete.</summary>
        internal void GotoEnd()
        {
            if (complete || !active || loops < 0) return;
            if (!started)
            {
                started = true;
                Startup();
            }
            completedLoops = Math.Max(loops - 1, 0);
            position = duration;
            Apply();
            Finish();
        }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst) GotoEnd();
            if (!active) return;
            active = false;
            TweenManager.Remove(this);
            if (onKill != null) Engine.Guarded(() => onKill());
        }

        internal float ElapsedTime => duration * completedLoops + position;

        /// <summary>Back to the start of its first loop, keeping its start values (a looping sequence restarting its children).</summary>
        internal void Rewind()
        {
            position = 0f;
            completedLoops = 0;
            complete = false;
        }
    }

    public class Tweener : Tween
    {
        internal override void ApplyProgress(float eased, int loopIndex) { }

        /// <summary>Sets a new end value (and duration) and rewinds; snapStartValue starts from the current value.</summary>
        public Tweener ChangeEndValue(object newEndValue, float newDuration = -1, bool snapStartValue = false)
        {
            ChangeEnd(newEndValue, snapStartValue);
            if (newDuration > 0f) duration = newDuration;
            Rewind();
            return this;
        }

        internal virtual void ChangeEnd(object newEndValue, bool snapStartValue) { }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> children = new List<(float, Tween)>();
        private readonly List<(float at, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        private float lastAppendAt;
        private float localTime;
        private int firedLoop = -1;
        private int firedCallbacks;

        internal Sequence() => ease = Ease.Linear;

        private void Adopt(Tween tween, float at)
        {
            TweenManager.Remove(tween);
            tween.sequence = this;
            children.Add((at, tween));
            duration = Math.Max(duration, at + tween.FullDuration);
        }

        internal Sequence AppendTween(Tween tween)
        {
            lastAppendAt = duration;
            Adopt(tween, duration);
            return this;
        }

        internal Sequence JoinTween(Tween tween)
        {
            Adopt(tween, lastAppendAt);
            return this;
        }

        internal Sequence AddCallback(float at, TweenCallback callback)
        {
            var index = callbacks.FindLastIndex(c => c.at <= at) + 1;
            callbacks.Insert(index, (at, callback));
            return this;
        }

        internal override void ApplyProgress(float eased, int loopIndex)
        {
            var time = eased * duration;
            if (loopIndex != firedLoop)
            {
                firedLoop = loopIndex;
                firedCallbacks = 0;
                localTime = 0f;
                if (loopIndex > 0) foreach (var (_, tween) in children) tween.Rewind();
            }
            foreach (var (at, tween) in children)
                if (time >= at && time >= localTime && tween.active && !tween.complete)
                    tween.Advance(Math.Min(time, at + tween.FullDuration) - Math.Max(localTime, at));
            while (firedCallbacks < callbacks.Count && callbacks[firedCallbacks].at <= time)
                if (callbacks[firedCallbacks++].callback is TweenCallback callback) Engine.Guarded(() => callback());
            localTime = time;
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.TweenUpdate += Update;
            Engine.Resetting += () => tweens.Clear();
        }

        internal static void Add(Tween tween) => tweens.Add(tween);
        internal static void Remove(Tween tween) => tweens.Remove(tween);
        internal static IEnumerable<Tween> Active => tweens.ToArray();

        private static void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.active || tween.sequence != null) continue;
                if (tween.target is UnityEngine.Object o && !o)
                {
                    tween.Kill(false);
                    continue;
                }
                var dt = tween.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
                tween.Advance(dt * tween.timeScale);
            }
        }
    }

    public static class DOTween
    {
        /// <summary>Nothing to set up: the frame drives the tweens.</summary>
        public static void Init() { }

        public static Sequence Sequence() => new Sequence();

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            TweenerCore<float, float, FloatOptions>.Make(getter, setter, endValue, duration, Mathf.LerpUnclamped);

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            TweenerCore<Vector3, Vector3, VectorOptions>.Make(getter, setter, endValue, duration, Vector3.LerpUnclamped);

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            TweenerCore<Color, Color, ColorOptions>.Make(getter, setter, endValue, duration, Color.LerpUnclamped);

        public static int Kill(object targetOrId, bool complete = false)
        {
            // Tweens are matched by target only, since they carry no id; DOTween.Kill also matches
            // a tween whose id equals the argument.
            var matches = TweenManager.Active.Where(t => Equals(t.target, targetOrId)).ToArray();
            foreach (var tween in matches) tween.Kill(complete);
            return matches.Length;
        }

        public static int KillAll(bool complete = false)
        {
            var all = TweenManager.Active.ToArray();
            foreach (var tween in all) tween.Kill(complete);
            return all.Length;
        }
    }
}

namespace DG.Tweening.Core
{
    using DG.Tweening;

    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        public T1 startValue;
        public T2 endValue;
        public TPlugOptions plugOptions;
        internal Func<T1, T2, float, T1> interpolate;
        internal Func<T1, T2, float> distance = DefaultDistance();

        internal static TweenerCore<T1, T2, TPlugOptions> Make(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> interpolate) =>
            new TweenerCore<T1, T2, TPlugOptions> { getter = getter, setter = setter, endValue = endValue, duration = duration, interpolate = interpolate };

        /// <summary>How far a speed-based tween of this value type goes: float and Vector3 by distance, Color by its largest channel change, Quaternion by angle.</summary>
        private static Func<T1, T2, float> DefaultDistance()
        {
            if (typeof(T1) != typeof(T2)) return null;
            if (typeof(T1) == typeof(float)) return (Func<T1, T2, float>)(object)new Func<float, float, float>((a, b) => Mathf.Abs(b - a));
            if (typeof(T1) == typeof(Vector3)) return (Func<T1, T2, float>)(object)new Func<Vector3, Vector3, float>(Vector3.Distance);
            if (typeof(T1) == typeof(Quaternion)) return (Func<T1, T2, float>)(object)new Func<Quaternion, Quaternion, float>(Quaternion.Angle);
            if (typeof(T1) == typeof(Color))
                return (Func<T1, T2, float>)(object)new Func<Color, Color, float>((a, b) =>
                    Mathf.Max(Mathf.Max(Mathf.Abs(b.r - a.r), Mathf.Abs(b.g - a.g)), Mathf.Max(Mathf.Abs(b.b - a.b), Mathf.Abs(b.a - a.a))));
            return null;
        }

        internal override void Startup()
        {
            startValue = getter();
            if (speedBased && distance != null && duration > 0f) duration = distance(startValue, endValue) / duration;
        }

        internal override void ApplyProgress(float eased, int loopIndex)
        {
            if (target is UnityEngine.Object o && !o) return;
            // plugOptions is never read, so snapping has no effect and values are not rounded.
            // DOTween rounds them to whole numbers when snapping is on.
            setter(interpolate(startValue, endValue, eased));
        }

        internal override void ChangeEnd(object newEndValue, bool snapStartValue)
        {
            endValue = (T2)newEndValue;
            if (snapStartValue) startValue = getter();
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { public bool snapping; }
    public struct ColorOptions { }
    public struct QuaternionOptions { }
}
