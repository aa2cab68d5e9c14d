/*
 * Fades a TextMeshPro text's alpha to a target value when executed, optionally jumping to a start
 * value first. It raises onFadeComplete when the tween ends, and on undo it sets the alpha
 * straight back.
 */
using DG.Tweening;
using Forgotten.EventSystem;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Melvilia.Forgotten
{
    [Serializable]
    public class FadeTextAction : ActionBase
    {
        [SerializeField]
        private TMP_Text text;

        public TMP_Text Text => text;

        private GameObject go;

        [SerializeField, Tooltip("Should this fade start from a specific other value or go from what was previously?")]
        private bool useCustomStartValue;
        [SerializeField]
        private float startValue;
        [SerializeField]
        private float targetValue = 1;
        [SerializeField]
        private TweenParams tweenParams = new();

        private float oldAlpha;
        public UnityEvent onFadeComplete;

        public override void Execute()
        {
            // The alpha is captured before any custom start value is applied, so Undo restores the
            // alpha that was shown before Execute.
            oldAlpha = Text.alpha;

            if (useCustomStartValue)
                Text.alpha = startValue;

            // When asSpeed is set, DOTween reads the duration as a speed rather than a time.
            Text.DOFade(targetValue, tweenParams.duration)
                .SetEase(tweenParams.ease)
                .SetSpeedBased(tweenParams.asSpeed)
                .OnComplete(() => { onFadeComplete?.Invoke(); });
        }

        public override void Undo() => Text.alpha = oldAlpha;
    }
}
