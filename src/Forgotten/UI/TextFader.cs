/*
 * Keeps a showing flag and runs the fade-in or fade-out action only when the flag changes, so
 * repeated calls do not replay a fade.
 */
#nullable enable
namespace Forgotten.UI
{
    using System;
    using Melvilia.Forgotten;
    using TMPro;
    using UnityEngine;

    [Serializable]
    public class TextFader
    {
        /// <summary>
        /// Serialized, so the starting state can be set in the inspector; starting as true makes
        /// the first FadeIn do nothing.
        /// </summary>
        [SerializeField] private bool isShowing;
        [SerializeField] private FadeTextAction fadeIn;
        [SerializeField] private FadeTextAction fadeOut;

        /// <summary>
        /// Uses the fade-in action's text when it is set and falls back to the fade-out action's.
        /// </summary>
        public TMP_Text Text => fadeIn.Text ? fadeIn.Text : fadeOut.Text;
        
        public void FadeIn()
        {
            if (isShowing) return;
            
            fadeIn.Execute();
            isShowing = true;
        }

        public void FadeOut()
        {
            if (!isShowing) return;

            fadeOut.Execute();
            isShowing = false;
        }
    }
}
