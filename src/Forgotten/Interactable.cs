using System.Linq;
using Chinchillada.Foundation;

using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    /// <summary>
    /// is a concrete interactable. Can be interacted with / subscribed to. 
    /// </summary>
    [RequireComponent(typeof(Collider))]
    public class Interactable : ChinchilladaBehaviour, IInteractable
    {
        [field: SerializeField]
        [FindComponent]
        private IHighlight highlight;

        [SerializeField]
        [FindComponent(SearchStrategy.InScene)]
        private InteractionCanvasHandler handler;

        [SerializeField]
        private string interactableText;

        [SerializeField]
        protected ItemType type;

        [SerializeField]
        public UnityEvent interactEvent;

        [SerializeField]
        [FindComponent]
        protected Collider interactableCollider;

        [SerializeField]
        Vector3 dotOffset = new(0, 0.1f, 0);

        [SerializeField]
        private DotType proximityDotType = DotType.Interactable;

        public UnityEvent onFocusEvent;
        public UnityEvent onUnfocusEvent;

        public ItemType Type => type;
        public Collider InteractableCollider => interactableCollider;

        /// <summary>
        /// Whether we can interact with this interactable. Uses the enabled/disabled state of the Interactable internally.
        /// </summary>
        public bool IsInteractive
        {
            get => enabled;
            set { enabled = value; }
        }

        /// <summary>
        /// Whether the interaction system currently has this interactable in focus.
        /// </summary>
        public bool IsFocussed { get; private set; }

        public bool WouldBeFocussed { get; set; }

        private PlayerCursorHandler playerCursor;

        /// <summary>
        /// The kind of symbol to show when the player it within proximity of this object.
        /// </summary>
        public DotType ProximityDotType => proximityDotType;

        /// <summary>
        /// The world space offset of the proximity dot from the position of the interactable
        /// </summary>
        public Vector3 DotOffset => dotOffset;

        /// <summary>
        /// Internal cache for a proximity dot sprite creator.
        /// </summary>
        public ProximityDotImage ProximityDotImage { get; set; }

        /// <summary>
        /// Alternative to Interact
        /// Used for publisher/subscriber pattern use only
        /// </summary>
        public event System.Action InteractEvent
        {
            // The listener is made from the subscriber's own target and method, so a remove with an
            // equal delegate matches the listener that its add registered.
            add => interactEvent.AddListener((UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), value.Target, value.Method));
            remove => interactEvent.RemoveListener((UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), value.Target, value.Method));
        }

        private void Start()
        {
            playerCursor = GameObject.FindGameObjectWithTag("Cursor")?.GetComponent<PlayerCursorHandler>();
        }

        private void OnEnable()
        {
            // Setting IsInteractive here writes enabled, which is already true inside OnEnable, so
            // this has no further effect.
            IsInteractive = true;
            // Looked up again on every enable because Start runs only once, and the object may be
            // enabled before the tagged cursor object exists.
            playerCursor = GameObject.FindGameObjectWithTag("Cursor")?.GetComponent<PlayerCursorHandler>();
        }

        private void OnDisable()
        {
            // Unfocus before disabling so the highlight request, prompt text and cursor state are
            // released; otherwise they stay shown for an object that can no longer be used.
            if (IsFocussed) OnUnfocus();

            IsInteractive = false;
        }

        public void Interact(IInteractor interactor)
        {
            // A disabled component still receives calls from whoever holds a reference, so the
            // enabled state is checked here as well.
            if (!IsInteractive)
                return;

            // Subclass behaviour runs before the serialized event listeners, so listeners see the
            // state it leaves behind.
            InteractInternal(interactor);
            interactEvent.Invoke();

            if (playerCursor != null)
            {
                playerCursor.TogglePlayerCursor(false);
            }
        }

        /// <summary>
        /// Used for debugging purposes only
        /// </summary>
        public void ForceInteract()
        {
            // Skips the IsInteractive check and InteractInternal, and leaves the cursor unchanged.
            interactEvent.Invoke();
        }

        protected virtual void InteractInternal(IInteractor interactor)
        {
        }

        public void OnFocus()
        {
            highlight.RequestHighlight(this);
            
            if (handler != null)
            {
                handler.ShowText(interactableText);
            }
            
            onFocusEvent.Invoke();

            if (playerCursor != null)
            {
                playerCursor.TogglePlayerCursor(true);
            }

            // Set only after the callbacks, so listeners on onFocusEvent still see IsFocussed as
            // false.
            IsFocussed = true;
            if (ProximityDotImage != null)
                ProximityDotImage.ChangeDot(true);
        }

        public void OnUnfocus()
        {
            highlight.CancelHighlightRequest(this);
            
            if (handler != null)
            {
                handler.HideText();
            }
            
            onUnfocusEvent.Invoke();

            if (playerCursor != null)
            {
                playerCursor.TogglePlayerCursor(false);
            }

            // Cleared only after the callbacks, so listeners on onUnfocusEvent still see
            // IsFocussed as true.
            IsFocussed = false;
            if (ProximityDotImage != null)
                ProximityDotImage.ChangeDot(false);
        }

        public enum DotType
        {
            Interactable,
            Inspectable,
            Dialogue,
            EndDay,
            None
        }
    }
}
