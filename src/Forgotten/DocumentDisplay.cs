/*
 * Shows a document's localized text, either through a BookPageTurner on the same object or in a
 * single text field, and blocks movement input while open. Display pushes the movement and close
 * input groups and Hide pops them. Update hides the display when a close action is pressed.
 */
using Chinchillada.Foundation;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    public class DocumentDisplay : ChinchilladaBehaviour
    {
        [SerializeField] private TextMeshProUGUI contentsText;
        [SerializeField] private InputSo[] actionsThatClose;
        [SerializeField] private InputSo[] movementInputGroup;
        
        [SerializeField, FindComponent(SearchStrategy.Self)]
        private BookPageTurner bookPageTurner;

        public UnityEvent onOpenDocument;
        public UnityEvent onCloseDocument;

        public bool IsDisplaying { get; private set; }
        
        void Update()
        {
            // A null result counts as not pressed.
            if (actionsThatClose.GetButtonDown(this).GetValueOrDefault())
            {
                Hide();
            }
        }

        public void Display(DocumentSo document)
        {
            //Do nothing if we're already open. 
            if (this.gameObject.activeSelf) return;
            
            gameObject.SetActive(true);
            
            if (bookPageTurner == null)
            {
                contentsText.text = document.textOverlayTextLocalized.GetLocalizedString();
            }
            else
            {
                bookPageTurner.DisplayText(document.textOverlayTextLocalized.GetLocalizedString());
            }
            
            // Pushed with this component as the argument; Hide pops them in the reverse order.
            movementInputGroup.Push(this);
            actionsThatClose.Push(this);
            IsDisplaying = true;
            
            onOpenDocument.Invoke();
        }

        public void Hide()
        {
            gameObject.SetActive(false);
            actionsThatClose.Pop(this);
            movementInputGroup.Pop(this);
            // Cleared before onCloseDocument fires, so listeners such as Document.Close already
            // see the display as closed.
            IsDisplaying = false;
            
            onCloseDocument.Invoke();
        }
    }
}
