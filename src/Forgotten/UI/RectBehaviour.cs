#nullable enable
namespace Forgotten.UI
{
    using Chinchillada.Foundation;
    using UnityEngine;

    public class RectBehaviour : ChinchilladaBehaviour
    {
        [SerializeField, FindComponent(SearchStrategy.InParents)] private Canvas canvas = null!;
        [SerializeField, FindComponent(SearchStrategy.InSelf)] private RectTransform rectTransform = null!;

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
