// Stand-in for DOTween's DOVirtual: an eased value sampled at a point of a tween's life.
using UnityEngine;

namespace DG.Tweening
{
    public static class DOVirtual
    {
        /// <summary>The value at lifetimePercentage (0..1, clamped) of an eased run from one value to another.</summary>
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType) =>
            from + (to - from) * EaseFunctions.Evaluate(easeType, Mathf.Clamp01(lifetimePercentage));
    }
}
