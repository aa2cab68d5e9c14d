/*
 * Three decorators that InWorldText runs on its text when a decoration's condition becomes true.
 * One tweens the text's scale, one switches the text animator's appearance and behavior effects on
 * or off, and one fades the text's alpha through InWorldText.FadeText. Each raises
 * OnDecorationComplete once its effect has finished. The timed ones run their delay as a coroutine
 * started on the passed InWorldText, because the decorators are plain serializable objects rather
 * than components.
 */
using System;
using System.Collections;
using Melvilia.Forgotten;
using Chinchillada.Foundation;
using DG.Tweening;
using Febucci.UI;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    [Serializable]
    public class ScaleDecorator : IInWorldTextDecorator
    {
        [field: SerializeField]
        public UnityEvent OnDecorationComplete { get; } = new();
        
        [SerializeField]
        private float scale = 1f;

        [SerializeField]
        private TweenParams tweenParams = new();

        /// <summary>
        /// Tweens to a uniform target scale, so a scale of 1 returns the text to its authored size.
        /// When asSpeed is set, DOTween reads duration as a speed instead of a time.
        /// </summary>
        public void Decorate(TMP_Text txt, InWorldText handler) {
            txt.transform.DOScale(scale, tweenParams.duration)
                .SetEase(tweenParams.ease)
                .SetSpeedBased(tweenParams.asSpeed)
                .OnComplete(() => OnDecorationComplete?.Invoke());
        }
    }
    
    [Serializable]
    public class TextAnimationDecorator : IInWorldTextDecorator {
        
        [field: SerializeField]
        public UnityEvent OnDecorationComplete { get; } = new();
        
        [SerializeField]
        [FindComponent(SearchStrategy.Parent)]
        private TextAnimator animator;
        
        [SerializeField]
        private bool enable;
        
        [SerializeField]
        private float delay;

        public void Decorate(TMP_Text txt, InWorldText handler) {
            handler.StartCoroutine(ToggleAnimationAfterDelay());
        }

        private IEnumerator ToggleAnimationAfterDelay() {
            // A zero delay skips the wait, so the toggle happens in the same frame that Decorate
            // was called.
            if (delay != 0) {
                yield return new WaitForSeconds(delay);
            }
            
            animator.EnableAppearancesLocally(enable);
            
            animator.EnableBehaviorsLocally(enable);
            
            OnDecorationComplete?.Invoke();
        }
    }
    
    [Serializable]
    public class ToggleDecorator : IInWorldTextDecorator {
        
        [field: SerializeField]
        public UnityEvent OnDecorationComplete { get; } = new();
        
        [SerializeField]
        private bool makeVisible;

        [SerializeField]
        private float fadeDuration;

        [SerializeField]
        private Ease ease = Ease.InOutQuad;

        [SerializeField]
        private float delay;

        public void Decorate(TMP_Text txt, InWorldText handler)
        {
            handler.StartCoroutine(FadeAfterDelay());

            IEnumerator FadeAfterDelay() {
                if (delay != 0) yield return new WaitForSeconds(delay);

                // Fades to fully opaque when showing and fully transparent when hiding. FadeText
                // changes only alpha, so the text's color channels stay as they are.
                var to = makeVisible ? 1f : 0f;
            
                handler.FadeText(txt, to, fadeDuration, ease).OnComplete(() => OnDecorationComplete?.Invoke());
            }
        }
    }
}
