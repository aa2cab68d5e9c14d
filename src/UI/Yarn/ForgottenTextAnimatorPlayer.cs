using Febucci.UI;
using UnityEngine;
using UnityEngine.Events;
using Chinchillada;
using Chinchillada.Foundation.UI;

namespace UI.Yarn
{
    /// <summary>
    /// Takes care of displaying text at runtime.
    /// </summary>
    public class ForgottenTextAnimatorPlayer : TextAnimatorPlayer, IPresenter<string>
    {
        #region Fields

        #endregion
        
        #region Methods

        public bool hasInput;
        public bool waitingForInput;
        public bool doneAnimating;


        /// <summary>
        /// Shows the whole string through the inherited text player, so the typewriter and effects
        /// apply as configured.
        /// </summary>
        public void Present(string content)
        {
            ShowText(content);
        }
        public void Hide()
        {
            // Hiding is done by showing an empty string rather than disabling the component.
            ShowText(string.Empty);
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();
            
            // The listeners are added here and removed in OnDisable so repeated enable cycles
            // never register them twice.
            onTypewriterStart.AddListener(MarkAnimatingStart);
            onTextShowed.AddListener(MarkAnimatingDone);
        }
        
        protected override void OnDisable()
        {
            base.OnDisable();
            
            onTypewriterStart.RemoveListener(MarkAnimatingStart);
            onTextShowed.RemoveListener(MarkAnimatingDone);
        }

        void MarkAnimatingDone()
        {
            doneAnimating = true;
        }

        void MarkAnimatingStart()
        {
            doneAnimating = false;
        }
        
        /// <summary>
        /// Waits for the player input to continue.
        /// </summary>
        protected override System.Collections.IEnumerator WaitInput()
        {
            waitingForInput = true;
            // Stays suspended until the dialogue panel's Continue sets hasInput, or another script
            // clears waitingForInput to skip the wait.
            while (waitingForInput && !hasInput)
                yield return null;

            // Both flags are reset so the next wait starts fresh and a stale press cannot skip it.
            waitingForInput = false;
            hasInput = false;
        }


        public void DisableTypewriter()
        {
            useTypeWriter = false;
        }
        #endregion
    }
}
