/*
 * Runs a two-step onboarding with DOTween: first a move prompt, then a zoom prompt, both faded on
 * one shared CanvasGroup. Update polls the player's input. The move prompt appears only after
 * waitUntilMovePrompt seconds without movement, and the first movement ends the move step and
 * enables moveNoticeCollider. The zoom step starts once the move prompt has faded out, or at once
 * if it never showed. It shows its prompt after waitUntilZoomPrompt and ends on a Zoom press or an
 * outside call to ZoomPromptDone, after which the object deactivates itself.
 */
using System.Collections;
using UnityEngine;
using Chinchillada.Foundation;
using DG.Tweening;
using Forgotten;
using UnityEngine.Events;

namespace Melvilia.Forgotten
{
    public class Day1Tutorial: MonoBehaviour
    {
        [SerializeField]
        [DefaultAsset("ref_PlayerInput")]
        private PlayerReferenceAsset playerReference = null; 
        
        [SerializeField]
        private CanvasGroup canvasGroup = null;
        [SerializeField]
        private BoxCollider moveNoticeCollider = null;
        [SerializeField]
        private GameObject movePrompt = null;
        [SerializeField]
        private float waitUntilMovePrompt = 2f;
        [SerializeField]
        private float fadeInDuration = 0.5f;
        [SerializeField]
        private float fadeOutDuration = 0.5f;
        [SerializeField]
        private float fadeOutDelay = 0.25f;

        [SerializeField]
        private GameObject zoomPrompt = null;
        [SerializeField]
        private float waitUntilZoomPrompt = 1f;

        /// <summary>
        /// Cleared when the move prompt shows or movement is seen, so the idle timer stops for
        /// good.
        /// </summary>
        private bool showMovePrompt = true;
        private bool isMovePromptShown = false;
        private bool isMoveTutorialDone = false;
        
        private bool startZoomTutorial = false;
        private bool isZoomPromptShown = false;
        private bool isZoomTutorialDone = false;

        /// <summary>
        /// Seconds of movement-free frames counted toward the move prompt; it resets to 0 when the
        /// prompt shows.
        /// </summary>
        private float currentShowPromptTimeValue = 0f;
        
        
        private void Update()
        {
            if (!isMoveTutorialDone) CheckMoveInput();
            if (startZoomTutorial && !isZoomTutorialDone) ZoomTutorial();
        }
        
        
        private void CheckMoveInput()
        {
            // Any nonzero value on either move axis counts as movement.
            if (playerReference.Player.GetAxis("MoveVertical") != 0 ||
                playerReference.Player.GetAxis("MoveHorizontal") != 0)
                MovePromptDetected();
            else if (showMovePrompt) ShowMovePrompt();
        }


        private void ZoomTutorial()
        {
            if (isZoomPromptShown)
            {
                // GetButtonDown is true only on the press frame, and ZoomPromptDone ignores
                // repeats.
                if (playerReference.Player.GetButtonDown("Zoom")) ZoomPromptDone();
            }
            else
            {
                // Set before the coroutine starts because Update calls this every frame; otherwise
                // a new coroutine would start each frame.
                isZoomPromptShown = true;
                StartCoroutine(ShowZoomPrompt());
            }
        }

        private IEnumerator ShowZoomPrompt()
        {
            yield return new WaitForSeconds(waitUntilZoomPrompt);
            
            zoomPrompt.SetActive(true);
            canvasGroup.DOFade(1, fadeInDuration);
        }

        public void ZoomPromptDone()
        {
            // Guards against a second fade-out when both the Zoom button and an outside caller end
            // the step.
            if (isZoomTutorialDone) return;
            
            isZoomTutorialDone = true;
            
            StartCoroutine(DoFadeOutZoomPrompt());
        }
        

        private void ShowMovePrompt()
        {
            // The comparison is strict: with the default 2 s wait, the prompt shows on the first
            // frame the summed deltaTime exceeds 2.
            if (currentShowPromptTimeValue > waitUntilMovePrompt)
            {
                showMovePrompt = false;
                
                movePrompt.SetActive(true);
                canvasGroup.DOFade(1, fadeInDuration);
                isMovePromptShown = true;
                
                currentShowPromptTimeValue = 0;
            }
            else currentShowPromptTimeValue += Time.deltaTime;
        }

        private void MovePromptDetected()
        {
            showMovePrompt = false;
            isMoveTutorialDone = true;
            
            // If the prompt never showed, the zoom step begins immediately; otherwise it waits for
            // the fade-out callback.
            if (isMovePromptShown)
            {
                isMovePromptShown = false;
                StartCoroutine(DoFadeOutMovePrompt());
            }
            else startZoomTutorial = true;

            moveNoticeCollider.enabled = true;
        }
        
        private IEnumerator DoFadeOutMovePrompt()
        {
            yield return new WaitForSeconds(fadeOutDelay);
            canvasGroup.DOFade(0, fadeOutDuration).OnComplete(() =>
            {
                movePrompt.SetActive(false);
                // Set only after the fade completes, so the zoom prompt's fade-in doesn't overlap
                // the move prompt's fade-out on the shared canvas group.
                startZoomTutorial = true;
            });
        }
        
        private IEnumerator DoFadeOutZoomPrompt()
        {
            yield return new WaitForSeconds(fadeOutDelay);
            canvasGroup.DOFade(0, fadeOutDuration).OnComplete(() =>
            {
                zoomPrompt.SetActive(false);
                isZoomTutorialDone = true;
                // Deactivating the object stops Update, which ends the tutorial.
                gameObject.SetActive(false);
            });
        }
    }
}
