/*
 * Condition that holds while the scene's DocumentDisplay is showing a document.
 */
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
    public class DisplayingDocumentCondition : ComponentCondition
    {
        [SerializeField, FindComponent(SearchStrategy.InScene)]
        private DocumentDisplay display;

        public override bool IsSatisfied() => display.IsDisplaying;

        /// <summary>
        /// Nothing to reset: the result is read live from the display.
        /// </summary>
        public override void ResetCondition()
        {
            
        }
    }
}
