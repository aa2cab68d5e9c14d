/*
 * Makes a UI image draggable with the pointer. When a drag begins, the element is moved under the
 * canvas root and to the end of its siblings, and the parent CanvasGroup stops blocking raycasts.
 * Each drag event then places the element at the pointer's world point on the canvas plane. Ending
 * the drag restores raycast blocking but leaves the element under the canvas.
 */
#nullable enable
namespace Forgotten.UI
{
    using Chinchillada.Foundation;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [RequireComponent(typeof(Image))]
    public class Draggable : RectBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Found on a parent, and it covers this element too, so its raycast flag decides whether
        /// pointer hits reach what lies beneath.
        /// </summary>
        [SerializeField, FindComponent(SearchStrategy.Parent)] private CanvasGroup group = null!;

        private RectTransform? draggingPlane;
        private bool isDragging;

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Passing true to SetParent keeps the world position, so the element does not jump
            // when it changes parent. Being the last sibling draws it above the rest of the
            // canvas.
            var canvasTransform = (RectTransform)Canvas.transform;
            RectTransform.SetParent(canvasTransform, true);
            RectTransform.SetAsLastSibling();

            isDragging = true;
            
            // Raycasts are turned off so pointer events pass through to whatever lies under the
            // dragged element.
            group.blocksRaycasts = false;
            draggingPlane = canvasTransform;
            
            SetDraggedPosition(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Ignores drag events that were not preceded by OnBeginDrag on this component.
            if (!isDragging) return;

            SetDraggedPosition(eventData);
        }

        private void SetDraggedPosition(PointerEventData eventData)
        {
            // If the screen point does not map onto the canvas plane, the element stays where it
            // was for this event.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(draggingPlane, eventData.position, eventData.pressEventCamera, out Vector3 globalPointerPosition))
            {
                RectTransform.position = globalPointerPosition;
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            isDragging = false;
            group.blocksRaycasts = true;
        }
    }
}
