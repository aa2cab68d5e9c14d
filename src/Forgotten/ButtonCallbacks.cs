/*
 * Exposes the UI selection and the enable state of this object as inspector events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Forgotten
{
    public class ButtonCallbacks : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        public UnityEvent onSelected;
        public UnityEvent onDeselected;
        public UnityEvent onEnable;
        public UnityEvent onDisable;

        public void OnSelect(BaseEventData eventData)
        {
            // Fires only when the event's selected object is this one, not for selection events
            // about other objects.
            if (eventData.selectedObject == this.gameObject)
            {
                onSelected.Invoke();
            }
        }
        public void OnDeselect(BaseEventData eventData)
        {
            if (eventData.selectedObject == this.gameObject)
            {
                onDeselected.Invoke();
            }
        }

        void OnEnable()
        {
            onEnable.Invoke();
        }

        private void OnDisable()
        {
            // Disabling also raises onDeselected before onDisable, even when no deselect event
            // arrived.
            onDeselected?.Invoke();
            onDisable.Invoke();
        }
    }
}
