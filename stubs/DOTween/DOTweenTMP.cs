// Stand-in for DOTween's TextMeshPro module: DOTweenTMPAnimator per-character fades, and From(alpha) on colour tweens.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenTMPAnimator
    {
        public TMP_Text target { get; }
        public TMP_TextInfo textInfo => target.textInfo;

        public DOTweenTMPAnimator(TMP_Text target) => this.target = target;

        public TweenerCore<Color, Color, ColorOptions> DOFadeChar(int charIndex, float endValue, float duration) =>
            ShortcutExtensions.Make<Color, ColorOptions>(target, () => GetCharColor(charIndex), c => SetCharColor(charIndex, c),
                new Color(0, 0, 0, endValue), duration, (a, b, t) => new Color(a.r, a.g, a.b, Mathf.LerpUnclamped(a.a, b.a, t)));

        private Color GetCharColor(int charIndex) =>
            charIndex < textInfo.characterCount ? (Color)textInfo.characterInfo[charIndex].color : target.color;

        private void SetCharColor(int charIndex, Color color)
        {
            if (charIndex < textInfo.characterCount) textInfo.characterInfo[charIndex].color = color;
        }
    }

    public static class DOTweenTMPSettingsExtensions
    {
        /// <summary>Starts the colour tween from the given alpha (set at once when asked), keeping the current RGB.</summary>
        public static TweenerCore<Color, Color, ColorOptions> From(this TweenerCore<Color, Color, ColorOptions> t, float fromAlphaValue,
            bool setImmediately = true, bool isRelative = false)
        {
            var getter = t.getter;
            var current = getter();
            var alpha = isRelative ? current.a + fromAlphaValue : fromAlphaValue;
            t.getter = () => new Color(getter().r, getter().g, getter().b, alpha);
            if (setImmediately) t.setter(new Color(current.r, current.g, current.b, alpha));
            return t;
        }
    }
}
