using System;
using DG.Tweening;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// Serialized tween settings: a duration (or a speed when asSpeed is set) and an ease.
    /// </summary>
    [Serializable]
    public class TweenParams
    {
        public float duration = 1f;
        public Ease ease = Ease.OutQuad;
        public bool asSpeed;
    }

    public static class TweenParamsExtensions
    {
        public static T ApplyParams<T>(this T tween, TweenParams tweenParams) where T : Tween
        {
            return tween.SetEase(tweenParams.ease).SetSpeedBased(tweenParams.asSpeed);
        }
    }
}
