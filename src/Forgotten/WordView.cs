/*
 * The scene component for one word: a text element found in its children, a cover image on its
 * parent, and success and failure events that the stage-two controllers raise.
 */
using Chinchillada.Foundation;
using Chinchillada.Foundation.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Forgotten
{
    public partial class WordView : ChinchilladaBehaviour
    {
        [SerializeField, FindComponent(SearchStrategy.InChildren)]
        private TMP_Text textElement;

        [SerializeField, FindComponent(SearchStrategy.Parent)]
        private Image textCover;

        [SerializeField] private UnityEvent onSuccess;
        [SerializeField] private UnityEvent onFailure;


        /// <summary>
        /// Enabling clears the text and removes the cover, so the word shows blank until a stage
        /// writes it.
        /// </summary>
        private void OnEnable()
        {
            textElement.text = string.Empty;
            Uncover();
        }

        public void Cover()
        {
            textCover.enabled = true;
        }

        public void Uncover()
        {
            textCover.enabled = false;
        }
    }
}
