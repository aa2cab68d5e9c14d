// Stand-in for DOTween's Transform and Material shortcuts that the game calls.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TransformMaterialShortcuts
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration) =>
            ShortcutExtensions.Make<Vector3, VectorOptions>(target, () => target.position, p => target.position = p, endValue, duration, Vector3.LerpUnclamped);

        public static TweenerCore<Quaternion, Quaternion, QuaternionOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            ShortcutExtensions.Make<Quaternion, QuaternionOptions>(target, () => target.rotation, r => target.rotation = r, endValue, duration, Quaternion.SlerpUnclamped);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            ShortcutExtensions.Make<Vector3, VectorOptions>(target, () => target.localScale, s => target.localScale = s, Vector3.one * endValue, duration, Vector3.LerpUnclamped);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            ShortcutExtensions.Make<Vector3, VectorOptions>(target, () => target.localScale, s => target.localScale = s, endValue, duration, Vector3.LerpUnclamped);

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Material target, float endValue, string property, float duration) =>
            ShortcutExtensions.Make<Color, ColorOptions>(target, () => target.GetColor(property), c => target.SetColor(property, c),
                WithAlpha(target.GetColor(property), endValue), duration, (a, b, t) => WithAlpha(a, Mathf.LerpUnclamped(a.a, b.a, t)));

        private static Color WithAlpha(Color c, float a) => new Color(c.r, c.g, c.b, a);
    }
}
