/*
 * Holds an inspector-edited ease and delay and writes both onto a DOTween tween, directly through
 * Apply or inline through ApplySettings.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Chinchillada.UI
{
    /// <summary>Ease and delay set in the inspector, applied to a tween.</summary>
    [Serializable]
    public class TweenSettings
    {
        [SerializeField]
        private Ease ease = Ease.OutQuad;

        [SerializeField]
        private float delay;

        public void Apply(Tween tween)
        {
            tween.SetEase(ease).SetDelay(delay);
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Returns the same tween so the call can sit inside a tween chain.
        /// </summary>
        public static T ApplySettings<T>(this T tween, TweenSettings settings) where T : Tween
        {
            settings.Apply(tween);
            return tween;
        }
    }
}
