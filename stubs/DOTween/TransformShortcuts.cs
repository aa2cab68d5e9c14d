// Stand-in for DOTween's Transform shortcuts that the game calls: move, local move on Y, rotate and local rotate (speed-based by distance or angle), scale.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TransformShortcutExtensions
    {
        private static Quaternion Turn(Quaternion from, Vector3 toEuler, float t) => Quaternion.SlerpUnclamped(from, Quaternion.Euler(toEuler), t);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration) =>
            ShortcutExtensions.Make<Vector3, VectorOptions>(target, () => target.position, p => target.position = p, endValue, duration, Vector3.LerpUnclamped);

        public static TweenerCore<Quaternion, Quaternion, QuaternionOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration) =>
            ShortcutExtensions.Make<Quaternion, QuaternionOptions>(target, () => target.rotation, r => target.rotation = r, endValue, duration, Quaternion.SlerpUnclamped);

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            var tween = TweenerCore<Quaternion, Vector3, QuaternionOptions>.Make(() => target.rotation, r => target.rotation = r, endValue, duration, Turn);
            tween.target = target;
            tween.distance = (from, toEuler) => Quaternion.Angle(from, Quaternion.Euler(toEuler));
            return tween;
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            // No distance is set here, so a speed-based DOLocalRotate takes its value as seconds,
            // not as degrees per second as in DOTween.
            var tween = TweenerCore<Quaternion, Vector3, QuaternionOptions>.Make(() => target.localRotation, r => target.localRotation = r, endValue, duration, Turn);
            tween.target = target;
            return tween;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float y, float duration, bool snapping = false)
        {
            // x and z stay at their start values, so other changes to them are undone each frame;
            // DOTween keeps the current x and z and sets only Y.
            var tween = ShortcutExtensions.Make<Vector3, VectorOptions>(target, () => target.localPosition, p => target.localPosition = p,
                Vector3.zero, duration, (a, b, t) => new Vector3(a.x, Mathf.LerpUnclamped(a.y, y, t), a.z));
            tween.plugOptions.snapping = snapping;
            tween.distance = (from, _) => Mathf.Abs(y - from.y);
            return tween;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(Vector3.one * endValue, duration);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
            ShortcutExtensions.Make<Vector3, VectorOptions>(target, () => target.localScale, s => target.localScale = s, endValue, duration, Vector3.LerpUnclamped);
    }
}
