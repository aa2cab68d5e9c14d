using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// Scrolls a dropdown list so the selected item stays visible when navigating with a
    /// controller.
    /// </summary>
    public class DropdownScroll : MonoBehaviour, ISelectHandler, IPointerExitHandler
    {
        private float scrollPosition = 1f;

        private Toggle toggle;
        private ScrollRect scrollRect;

        private InputMode inputMode;

        // Initialization of scroll behavior by adjusting its position relative to other items in the hierarchy.
        private void Start()
        {
            inputMode = FindFirstObjectByType<InputMode>();
            toggle = GetComponent<Toggle>();
            scrollRect = GetComponentInParent<ScrollRect>(true);

            int lastIndex = scrollRect.content.transform.childCount - 1;
            int index = transform.GetSiblingIndex();
            // In the upper half the index moves back one so the item is not right against the top
            // edge.
            index = index < lastIndex / 2f ? index - 1 : index;

            if (index == 0)
            {
                // The ends stay just inside 0 and 1, e.g. 0.999 and 0.001.
                scrollPosition = 0.999f;
            }
            else if (index == lastIndex)
            {
                scrollPosition = 0.001f;
            }
            else
            {
                // Scrollbar value 1 is the top, so e.g. index 2 of lastIndex 8 gives 0.75.
                scrollPosition = 1f - ((float)index / lastIndex);
            }

            if (toggle.isOn)
            {
                scrollRect.verticalScrollbar.value = scrollPosition;
            }
        }

        // Adjusting the scroll position when this item is selected in a controller-based input mode.
        public void OnSelect(BaseEventData eventData)
        {
            // Without an InputMode object the scroll happens in every input mode.
            if (inputMode != null && inputMode.ActiveMode != InputMode.Mode.ControllerMode) return;

            if (scrollRect)
            {
                scrollRect.verticalScrollbar.value = scrollPosition;
            }
        }

        // Deselecting the currently selected item, when the pointer exits this object's boundaries.
        public void OnPointerExit(PointerEventData eventData)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
