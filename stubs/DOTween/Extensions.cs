// Stand-in for DOTween's settings, control and shortcut extension methods that the game calls.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween { t.speedBased = isSpeedBased; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        /// <summary>Starts the colour tween from the given alpha (set at once when asked), keeping the current RGB.</summary>
        public static TweenerCore<Color, Color, ColorOptions> From(this TweenerCore<Color, Color, ColorOptions> t, float fromAlphaValue,
            bool setImmediately = true, bool isRelative = false)
        {
            var getter = t.getter;
            var current = getter();
            var alpha = isRelative ? current.a + fromAlphaValue : fromAlphaValue;
            t.getter = () => ShortcutExtensions.WithAlpha(getter(), alpha);
            if (setImmediately) t.setter(ShortcutExtensions.WithAlpha(current, alpha));
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) => s.AppendTween(t);
        public static Sequence Join(this Sequence s, Tween t) => s.JoinTween(t);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.AddCallback(s.duration, callback);
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);
        public static bool IsActive(this Tween t) => t != null && t.active;
        /// <summary>
        /// Infinite loops (-1) give a negative duration here, where DOTween returns infinity.
        /// </summary>
        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.duration * t.loops : t.duration;
        /// <summary>
        /// includeLoops is ignored in this stub, while DOTween gives only the current loop's
        /// elapsed time when it is false.
        /// </summary>
        public static float Elapsed(this Tween t, bool includeLoops = true) => t.ElapsedTime;
    }

    public static class ShortcutExtensions
    {
        internal static TweenerCore<T1, T1, TOptions> Make<T1, TOptions>(object target, DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration, System.Func<T1, T1, float, T1> interpolate)
            where TOptions : struct
        {
            var tween = TweenerCore<T1, T1, TOptions>.Make(getter, setter, endValue, duration, interpolate);
            tween.target = target;
            return tween;
        }

        internal static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        /// <summary>A colour tween of the alpha alone, keeping the RGB it reads each step.</summary>
        internal static TweenerCore<Color, Color, ColorOptions> Fade(object target, DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            Make<Color, ColorOptions>(target, getter, setter, WithAlpha(getter(), endValue), duration, (a, b, t) => WithAlpha(a, Mathf.LerpUnclamped(a.a, b.a, t)));

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration) =>
            Fade(target, () => target.color, c => target.color = c, endValue, duration);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration) =>
            Make<Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped);

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration) =>
            Make<float, FloatOptions>(target, () => target.alpha, a => target.alpha = a, endValue, duration, Mathf.LerpUnclamped);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
