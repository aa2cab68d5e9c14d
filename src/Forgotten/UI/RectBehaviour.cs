/*
 * Caches the object's parent Canvas and its own RectTransform for subclasses. Draggable reparents
 * onto Canvas.transform when a drag begins, so MoveToCanvas changes where later drags go.
 */
#nullable enable
namespace Forgotten.UI
{
    using Chinchillada.Foundation;
    using UnityEngine;

    public class RectBehaviour : ChinchilladaBehaviour
    {
        [SerializeField, FindComponent(SearchStrategy.Parent)] private Canvas canvas = null!;
        /// <summary>
        /// Looked up on this same object.
        /// </summary>
        [SerializeField, FindComponent(SearchStrategy.Self)] private RectTransform rectTransform = null!;

        public RectTransform RectTransform => rectTransform;

        public Canvas Canvas => canvas;
        
        /// <summary>
        /// Only swaps the cached reference. The transform is not reparented.
        /// </summary>
        public void MoveToCanvas(Canvas newCanvas)
        {
            canvas = newCanvas;
        }
    }
}
