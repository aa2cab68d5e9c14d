/*
 * Shows one dialogue line through a typewriter player. Once the line is fully revealed, it waits
 * continueButtonDelay seconds, turns the typewriter off and raises OnLineCompletedEvent. SwapText
 * disables both animator components; after fadeDelay it hands the new line to a TextFader built
 * with '#' and the inverse of fadeAll, fading over fadeDuration with fadeEase. The completion
 * listener is added in Awake and removed after the first completion or on destroy, so the event
 * fires at most once per instance.
 */
using System.Collections;
using DG.Tweening;
using Febucci.UI;
using Runtime;
using TMPro;
using UI.Yarn;
using UnityEngine;
using UnityEngine.Events;

namespace Melvilia.Forgotten
{
    public class PrologueDialogueLine : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text text = null;
        [SerializeField]
        private TextAnimator textAnimator = null;
        [SerializeField]
        private ForgottenTextAnimatorPlayer textAnimatorPlayer = null;

        [SerializeField]
        private RectTransform rectTransform = null;
        public RectTransform RectTransform
        {
            get => rectTransform;
            set => rectTransform = value;
        }

        [SerializeField]
        private bool fadeAll = false;

        [SerializeField]
        private float fadeDelay = 2f;
        [SerializeField]
        private float fadeDuration = 8;
        [SerializeField]
        private Ease fadeEase = Ease.InOutSine;
        
        [SerializeField]
        private float continueButtonDelay = 0.5f;

        public UnityEvent OnLineCompletedEvent = null;


        private void Awake() => textAnimatorPlayer.onTextShowed.AddListener(OnLineCompleted);


        private void OnLineCompleted()
        {
            // Unsubscribing first means later reveals on the same player won't raise the event
            // again.
            textAnimatorPlayer.onTextShowed.RemoveListener(OnLineCompleted);
            StartCoroutine(DoLineCompleted());
        }

        private IEnumerator DoLineCompleted()
        {
            yield return new WaitForSeconds(continueButtonDelay);
            // Turned off before the event is raised, so any text the player shows afterwards skips
            // the typewriter effect.
            textAnimatorPlayer.useTypeWriter = false;
            OnLineCompletedEvent?.Invoke();
        }

        public void ShowText(string line)
        {
            text.text = line;
            textAnimatorPlayer.ShowText(text.text);
        }
        
        public void SwapText(string line)
        {
            // Both components are stopped before the fader takes over, so they no longer act on
            // the text.
            textAnimatorPlayer.enabled = false;
            textAnimator.enabled = false;

            StartCoroutine(DoSwapAndFadeText(line));
        }

        private IEnumerator DoSwapAndFadeText(string line)
        {
            yield return new WaitForSeconds(fadeDelay);

            TextFader fader = new TextFader(text, '#', !fadeAll);
            fader.FadeOut(line, fadeDuration, fadeEase);
        }


        /// <summary>
        /// Removes the listener in case the line never completed; removing an absent listener does
        /// nothing.
        /// </summary>
        private void OnDestroy() => textAnimatorPlayer.onTextShowed.RemoveListener(OnLineCompleted);
    }
}
