// Stand-in for DOTween's Transform shortcuts that the game calls: move and rotate (speed-based by distance or angle), scale.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TransformShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var tween = ShortcutExtensions.Make<Vector3, VectorOptions>(target, () => target.position, p => target.position = p, endValue, duration, Vector3.LerpUnclamped);
            tween.distance = Vector3.Distance;
            return tween;
        }

        public static TweenerCore<Quaternion, Quaternion, QuaternionOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            var tween = ShortcutExtensions.Make<Quaternion, QuaternionOptions>(target, () => target.rotation, r => target.rotation = r, endValue, duration, Quaternion.SlerpUnclamped);
            tween.distance = Quaternion.Angle;
            return tween;
        }

        public static TweenerCore<Quaternion, Quaternion, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration) =>
            target.DORotateQuaternion(Quaternion.Euler(endValue), duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(Vector3.one * endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            ShortcutExtensions.Make<Vector3, VectorOptions>(target, () => target.localScale, s => target.localScale = s, endValue, duration, Vector3.LerpUnclamped);
    }
}
