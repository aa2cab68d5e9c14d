/*
 * Shows one family member as a headshot and a faded-in name, filled from a PhotoSelection. The
 * view becomes invalid when it is dragged or when its parent view starts a drag. Becoming invalid
 * hides the branch to the parent and fades the name out. The listener on the parent's drag start
 * event is attached while the view is enabled and is moved when ParentView changes. In the editor,
 * gizmos mark the view and its link to the parent.
 */
namespace Forgotten.UI
{
    using Chinchillada.Foundation;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class FamilyMemberView : RectBehaviour, IBeginDragHandler, IEndDragHandler
    {
        [SerializeField] private Image headshot;
        [SerializeField] private TextFader nameFader;
        
        /// <summary>
        /// Hidden when the view becomes invalid; its showing state also sets the colour of the
        /// parent gizmo.
        /// </summary>
        [SerializeField, FindComponent(SearchStrategy.InChildren)] private Branch parentBranch;
        [SerializeField] private FamilyMemberDefinition familyMemberDefinition;
        [SerializeField] private UnityEvent dragStartEvent;
        [SerializeField] private UnityEvent dragEndEvent;
        [SerializeField] private float radius = 1;
        /// <summary>
        /// The line end sits just below the rect's world position. For example, a rect at (2, 3, 0)
        /// gives a LinePosition of (2, 2.995, 0).
        /// </summary>
        [SerializeField] private Vector3 lineOffset = new(0, -0.005f, 0);

        private FamilyMemberView parentView;
        private bool isValid;

        public FamilyMemberDefinition Definition => familyMemberDefinition;
        
        public Vector3 LinePosition => RectTransform.position + lineOffset;

        public FamilyMemberView ParentView
        {
            get => parentView;
            // Assigning the current value returns early, which avoids removing and re-adding the
            // listener. Otherwise the order is to detach from the old parent, assign, then attach
            // to the new one.
            set
            {
                if (parentView == value) return;
                
                UnsubscribeFromParent();
                parentView = value;
                SubscribeToParent();
            }
        }
        
        /// <summary>
        /// Marks the view valid again, so a later OnInvalid takes effect. The name and headshot are
        /// set only if their components are assigned.
        /// </summary>
        public void Setup(PhotoSelection selection)
        {
            familyMemberDefinition = selection.Member;
            isValid = true;
            nameFader.FadeIn();
            
            if (nameFader.Text)
            {
                nameFader.Text.SetText(selection.Member.PresentingName);
            }

            if (headshot)
            {
                headshot.sprite = selection.Sprite;
            }
        }

        public void OnInvalid()
        {
            // Does nothing unless set up since the last call, so repeated calls hide and fade only once.
            if (!isValid) return;
            
            isValid = false;
            parentBranch.Hide();
            nameFader.FadeOut();
        }
        
        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            // The view invalidates itself before raising dragStartEvent. That event calls
            // OnInvalid on each view whose ParentView is this one; it reaches only direct
            // children, because OnInvalid does not raise the event again.
            OnInvalid();
            dragStartEvent.Invoke();
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            dragEndEvent.Invoke();
        }

        /// <summary>
        /// The parent listener follows the enabled state, so a disabled view does not react to its
        /// parent's drags.
        /// </summary>
        private void OnEnable()
        {
            SubscribeToParent();
        }

        private void OnDisable()
        {
            UnsubscribeFromParent();
        }

        private void SubscribeToParent()
        {
            if (ParentView != null)
            {
                ParentView.dragStartEvent.AddListener(OnInvalid);
            }
        }
        
        private void UnsubscribeFromParent()
        {
            if (ParentView != null)
            {
                ParentView.dragStartEvent.RemoveListener(OnInvalid);
            }
        }

        private void OnDrawGizmos()
        {
            var position = RectTransform.position;

            void DrawParentGizmo()
            {
                if (ParentView == null) return;
            
                // Saves the gizmo colour and restores it afterwards so the other gizmos are not
                // recoloured. Green means the branch is showing and red means it is not.
                var previous = Gizmos.color;
                Gizmos.color = parentBranch.IsShowing ? Color.green : Color.red;
                Gizmos.DrawLine(position, ParentView.RectTransform.position);
                Gizmos.color = previous;
            }
            
            Gizmos.DrawWireSphere(position, radius);
            
            DrawParentGizmo();
        }
    }
}
