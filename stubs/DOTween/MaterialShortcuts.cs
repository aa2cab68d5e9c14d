// Stand-in for DOTween's Material shortcuts that the game calls: DOFade and DOFloat on named properties, DOKill by the material as target.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class MaterialShortcuts
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, string property, float duration) =>
            ShortcutExtensions.Fade(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration);

        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, int propertyID, float duration) =>
            ShortcutExtensions.Make<float, FloatOptions>(target, () => target.GetFloat(propertyID), v => target.SetFloat(propertyID, v), endValue, duration, Mathf.LerpUnclamped);

        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
