using System;
using DG.Tweening;
using Forgotten;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// A cut-out photo of one relative that the player drags onto the family tree. While dragged it
    /// lets raycasts through, so the drop areas under the pointer see it.
    /// </summary>
    public class FamilyMember : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private FamilyMemberDefinition familyMemberDefinition;
        [SerializeField] private int photoIndex;
        [SerializeField] private GameObject label;
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private float returnDuration = 0.5f;

        private Canvas canvas;
        private Vector3 startPosition;
        private Vector3 pointerPosition;
        private bool isDragging;

        public FamilyMemberDefinition FamilyMemberDefinition => familyMemberDefinition;

        /// <summary>The index of this photo in the definition's Photos.</summary>
        public int PhotoIndex => photoIndex;

        public bool IsDraggable { get; set; }

        public event Action<FamilyMember> DragStartEvent;
        public event Action<FamilyMember> DragEndEvent;

        /// <summary>
        /// Moves the photo under the board's content, where it stays when its uncut source goes, and
        /// makes where it is now its start position.
        /// </summary>
        public void Setup(Canvas canvas, RectTransform content)
        {
            this.canvas = canvas;
            transform.SetParent(content, true);
            startPosition = transform.position;
        }

        public void SetPosition(Transform spawnPoint)
        {
            transform.position = spawnPoint.position;
        }

        public void ShowLabel(bool show)
        {
            label.SetActive(show);
        }

        public void ReturnToStartPosition()
        {
            ShowLabel(false);
            transform.DOMove(startPosition, returnDuration);
        }

        /// <summary>
        /// Keeps a dragged photo under the pointer while the tree is being edited.
        /// </summary>
        public void UpdateFamilyMember()
        {
            if (isDragging) transform.position = pointerPosition;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsDraggable) return;

            isDragging = true;
            canvasGroup.blocksRaycasts = false;
            transform.SetAsLastSibling();
            ShowLabel(false);
            SetPointerPosition(eventData);
            DragStartEvent?.Invoke(this);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (isDragging) SetPointerPosition(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!isDragging) return;

            isDragging = false;
            canvasGroup.blocksRaycasts = true;
            DragEndEvent?.Invoke(this);
        }

        private void SetPointerPosition(PointerEventData eventData)
        {
            var plane = (RectTransform)canvas.transform;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(plane, eventData.position, eventData.pressEventCamera, out var position))
            {
                pointerPosition = position;
            }
        }
    }
}
