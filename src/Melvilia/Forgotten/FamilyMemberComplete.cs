using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// An uncut photo on the family tree board: a click cuts the photo out of its paper, the remains
    /// fade away and OnCutOut hands the photo over.
    /// </summary>
    public class FamilyMemberComplete : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private FamilyMember familyMember;
        [SerializeField] private CanvasGroup remains;
        [SerializeField] private float remainsFadeDuration = 0.5f;

        private bool isCut;

        public FamilyMember FamilyMember => familyMember;

        public event Action<FamilyMemberComplete> OnCutOut;

        public void Setup(Canvas canvas, RectTransform content)
        {
            isCut = false;
            familyMember.IsDraggable = false;
            familyMember.ShowLabel(false);
        }

        public void RemoveRemains()
        {
            remains.gameObject.SetActive(false);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (isCut) return;

            isCut = true;
            OnCutOut?.Invoke(this);
        }

        /// <summary>
        /// Fades the cut-off remains while the tree is being edited, then removes them.
        /// </summary>
        public void UpdateFamilyMemberComplete()
        {
            if (!isCut || !remains.gameObject.activeSelf) return;

            remains.alpha -= Time.deltaTime / remainsFadeDuration;
            if (remains.alpha <= 0) RemoveRemains();
        }
    }
}
