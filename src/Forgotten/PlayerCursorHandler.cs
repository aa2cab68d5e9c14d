/*
 * Shows and hides the player cursor by fading a CanvasGroup's alpha with DOTween, starting fully
 * transparent. Each call kills any running fade first so two fades never fight over the alpha. The
 * visibility flag changes at once, so it gives the target state, not the alpha seen mid-fade.
 */
using Melvilia.Forgotten;
using DG.Tweening;
using UnityEngine;

namespace Forgotten
{
    public class PlayerCursorHandler : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvas;
        [SerializeField, Tooltip("Fade to use.")] private Melvilia.Forgotten.TweenParams fadeParams;

        private bool isPlayerCursorShown;

        private void Awake()
        {
            canvas.alpha = 0;
        }

        public bool IsPlayerCursorShown => isPlayerCursorShown;
        
        public void TogglePlayerCursor(bool setPlayerCursor)
        {
            if (setPlayerCursor)
            {
                ShowCursor();
            }
            else
            {
                HideCursor();
            }
        }
        
        public void HideCursor()
        {
            canvas.DOKill();

            canvas.DOFade(0, fadeParams.duration)
                .ApplyParams(fadeParams);

            isPlayerCursorShown = false;
        }
        
        public void ShowCursor()
        {
            canvas.DOKill();

            canvas.DOFade(1, fadeParams.duration)
                .ApplyParams(fadeParams);

            isPlayerCursorShown = true;
        }
        
        /// <summary>
        /// A zero-duration fade used by the pause menu so the cursor vanishes even though time
        /// scale is about to drop to zero.
        /// </summary>
        public void ImmediatelyHideCursor()
        {
            canvas.DOKill();

            canvas.DOFade(0, 0f);

            isPlayerCursorShown = false;
        }
    }
}
