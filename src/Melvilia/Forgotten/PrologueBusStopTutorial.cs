/*
 * Shows a look prompt when the player hasn't looked around for waitUntilLookPrompt seconds, and an
 * interact prompt on request. Both prompts sit on one shared CanvasGroup faded with DOTween. Each
 * Update reads look input according to InputMode's active mode. With keyboard and mouse, any mouse
 * position other than the one captured at Start counts as looking; with a gamepad, any nonzero
 * look axis does. Other scripts call ShowInteractPrompt, which fades the interact prompt in after
 * waitUntilInteractPrompt seconds, and FadeOutInteractPrompt to hide it.
 */
using System.Collections;
using UnityEngine;
using Chinchillada.Foundation;
using DG.Tweening;
using Forgotten;
using UnityEngine.Events;

namespace Melvilia.Forgotten
{
    public class PrologueBusStopTutorial : MonoBehaviour
    {
        [SerializeField]
        [DefaultAsset("ref_PlayerInput")]
        private PlayerReferenceAsset playerReference = null;
        
        [SerializeField]
        private InputMode inputMode = null;
        
        [SerializeField]
        private CanvasGroup canvasGroup = null;
        [SerializeField]
        private GameObject lookPrompt = null;
        [SerializeField]
        private GameObject interactPrompt = null;

        [SerializeField]
        private float waitUntilLookPrompt = 4f;
        [SerializeField]
        private float waitUntilInteractPrompt = 2f;
        [SerializeField]
        private float fadeInDuration = 0.5f;
        [SerializeField]
        private float fadeOutDuration = 0.5f;
        [SerializeField]
        private float fadeOutDelay = 0.25f;

        private bool showLookPrompt = true;
        /// <summary>
        /// Set from outside through ShowInteractPrompt; while it is true and the prompt isn't up,
        /// Update advances the interact timer.
        /// </summary>
        private bool showInteractPrompt = false;

        /// <summary>
        /// Captured once at Start and never updated, so any frame the mouse is away from this spot
        /// counts as look input.
        /// </summary>
        private Vector3 mouseStartPosition = Vector3.zero;
        
        private bool isLookPromptShown = false;
        private bool isInteractPromptShown = false;

        /// <summary>
        /// Idle time toward the look prompt; it resets when the look prompt shows.
        /// </summary>
        private float currentShowPromptTimeValue = 0f;
        /// <summary>
        /// Time since the interact prompt was requested; it resets when the interact prompt fades out.
        /// </summary>
        private float currentInteractPromptTimeValue = 0f;
        

        private void Start()
        {
            mouseStartPosition = Input.mousePosition;
        }

        private void Update()
        {
            CheckInput();

            if (!isInteractPromptShown && showInteractPrompt) FadeInInteractPrompt();
        }
        
        private void CheckInput()
        {
            // In any other mode neither check runs, so the look timer does not advance.
            if (inputMode.ActiveMode == InputMode.Mode.KeyboardMouse) CheckMouseLookInput();
            else if (inputMode.ActiveMode == InputMode.Mode.Gamepad) CheckGamepadLookInput();
        }
        
        private void CheckGamepadLookInput()
        {
            if (playerReference.Player.GetAxis("LookVertical") != 0 ||
                playerReference.Player.GetAxis("LookHorizontal") != 0)
                LookPromptDetected();
            else if (showLookPrompt) ShowLookPrompt();
        }
        
        private void CheckMouseLookInput()
        {
            if (mouseStartPosition != Input.mousePosition) LookPromptDetected();
            else if (showLookPrompt) ShowLookPrompt();
        }
        

        private void ShowLookPrompt()
        {
            // With the default 4 s wait, the prompt shows on the first frame the summed deltaTime
            // exceeds 4.
            if (currentShowPromptTimeValue > waitUntilLookPrompt)
            {
                showLookPrompt = false;
                
                lookPrompt.SetActive(true);
                canvasGroup.DOFade(1, fadeInDuration);
                isLookPromptShown = true;
                
                currentShowPromptTimeValue = 0;
            }
            else currentShowPromptTimeValue += Time.deltaTime;
        }

        private void LookPromptDetected()
        {
            // Stops the idle timer for good, even if the prompt had not yet appeared.
            showLookPrompt = false;
            
            if (isLookPromptShown)
            {
                isLookPromptShown = false;
                StartCoroutine(DoFadeOutLookPrompt());
            }
        }
        
        private IEnumerator DoFadeOutLookPrompt()
        {
            yield return new WaitForSeconds(fadeOutDelay);
            // The prompts share the canvas group: while the interact prompt shows, only the look prompt goes.
            if (isInteractPromptShown)
            {
                lookPrompt.SetActive(false);
                yield break;
            }
            canvasGroup.DOFade(0, fadeOutDuration).OnComplete(() =>
            {
                lookPrompt.SetActive(false);
            });
        }
        
        private void FadeInInteractPrompt()
        {
            // With the default 2 s wait, the prompt appears once the timer passes 2. The timer
            // keeps its value until FadeOutInteractPrompt resets it.
            if (currentInteractPromptTimeValue > waitUntilInteractPrompt)
            {
                showInteractPrompt = false;
                
                interactPrompt.SetActive(true);
                canvasGroup.DOFade(1, fadeInDuration);
                isInteractPromptShown = true;
            }
            else currentInteractPromptTimeValue += Time.deltaTime;
        }
        
        /// <summary>
        /// Only raises the request; Update performs the fade-in once the delay has passed.
        /// </summary>
        public void ShowInteractPrompt() => showInteractPrompt = true;

        /// <summary>
        /// Also cancels a pending request that never reached the screen, since the flag is cleared
        /// and the timer reset either way. The shared canvas group fades to 0 whatever else it
        /// shows.
        /// </summary>
        public void FadeOutInteractPrompt()
        {
            showInteractPrompt = false;
            canvasGroup.DOFade(0, fadeOutDuration).OnComplete(() =>
            {
                interactPrompt.SetActive(false);
            });
            
            currentInteractPromptTimeValue = 0;
            // Cleared at once rather than on fade completion, so a look-prompt fade-out that
            // finishes afterwards fades the canvas itself.
            isInteractPromptShown = false;
        }
    }
}
