/*
 * Clears the event system's selection when the pointer leaves this object, and only when this
 * object is the one selected, so a selection elsewhere is left alone.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Melvilia.Forgotten
{
    public class DeselectOnUnhover : MonoBehaviour, IPointerExitHandler
    {
        public void OnPointerExit(PointerEventData eventData)
        {
            Deselect();
        }

        public void Deselect()
        {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == gameObject)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
            }
        }
    }
}
