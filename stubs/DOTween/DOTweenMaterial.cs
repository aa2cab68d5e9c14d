// Stand-in for DOTween's Material shortcuts: DOFloat on a named float property and DOKill by the material as target.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenMaterialExtensions
    {
        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, int propertyID, float duration) =>
            ShortcutExtensions.Make<float, FloatOptions>(target, () => target.GetFloat(propertyID), v => target.SetFloat(propertyID, v), endValue, duration, Mathf.LerpUnclamped);

        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
