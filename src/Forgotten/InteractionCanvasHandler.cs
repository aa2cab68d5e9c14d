/*
 * Shows and hides a prompt text by fading its alpha with DOTween. The object is activated before a
 * fade-in and deactivated after a fade-out finishes.
 */
using Chinchillada.Foundation;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

namespace Forgotten
{
    public class InteractionCanvasHandler : ChinchilladaBehaviour
    {
        [SerializeField] [FindComponent(SearchStrategy.Self)]
        private TextMeshProUGUI interactionText;

        public float fadeTime;
        
        public void ShowText(string text)
        {
            gameObject.SetActive(true);
            ChangeText(1f, fadeTime, Ease.Linear);
            // The text is swapped at once; only the alpha is tweened.
            interactionText.text = text;
        }

        public void HideText()
        {
            // The object is deactivated only when the fade-out tween completes; a ShowText call
            // during the fade kills it first.
            ChangeText(0f, fadeTime, Ease.Linear).onComplete += () => gameObject.SetActive(false);
        }

        public TweenerCore<float, float, FloatOptions> ChangeText(float target, float duration, Ease ease)
        {
            var text = interactionText;
            // Every tween here is tagged with this handler, so killing by target stops a running
            // fade before the next one starts and two fades never fight over alpha.
            DOTween.Kill(this);
            return DOTween
                .To(() => text.alpha, value => text.alpha = value, target, duration)
                .SetEase(ease).SetTarget(this);
        }
    }
}
