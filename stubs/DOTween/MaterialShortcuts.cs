// Stand-in for DOTween's Material shortcuts that the game calls.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class MaterialShortcuts
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, string property, float duration) =>
            ShortcutExtensions.Make<Color, ColorOptions>(target, () => target.GetColor(property), c => target.SetColor(property, c),
                WithAlpha(target.GetColor(property), endValue), duration, (a, b, t) => WithAlpha(a, Mathf.LerpUnclamped(a.a, b.a, t)));

        private static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);
    }
}
