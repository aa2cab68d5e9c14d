// Stand-in for DOTween's TextMeshPro module: DOTweenTMPAnimator per-character fades.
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
            ShortcutExtensions.Fade(target, () => GetCharColor(charIndex), c => SetCharColor(charIndex, c), endValue, duration);

        private Color GetCharColor(int charIndex) =>
            charIndex < textInfo.characterCount ? (Color)textInfo.characterInfo[charIndex].color : target.color;

        /// <summary>
        /// Only characterInfo's colour is written here, while DOTween writes the mesh vertex
        /// colours that are drawn.
        /// </summary>
        private void SetCharColor(int charIndex, Color color)
        {
            if (charIndex < textInfo.characterCount) textInfo.characterInfo[charIndex].color = color;
        }
    }
}
