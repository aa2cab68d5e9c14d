/*
 * Opens a document asset in the scene's shared DocumentDisplay and relays the open and the close
 * as its own events.
 */
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    public class Document : ChinchilladaBehaviour
    {
        [FindComponent(SearchStrategy.InScene)]
        [SerializeField] private DocumentDisplay display;
        
        [SerializeField] private DocumentSo document;

        [SerializeField] private UnityEvent onOpenDocument;
        [SerializeField] private UnityEvent onCloseDocument;
        
		public void Open()
        {
            display.Display(document);
            onOpenDocument.Invoke();
            // Subscribed only while open, so closing a document opened by another Document does
            // not fire this one's onCloseDocument.
            display.onCloseDocument.AddListener(Close);
        }
        
        public void Close()
        {
            onCloseDocument.Invoke();
            display.onCloseDocument.RemoveListener(Close);
		}
    }
}
