/*
 * Lets an object be picked up into a PickupableHolder and put down on a PutDownSpot. Awake
 * prepares the shadow swap and builds the interaction filter that the holder hands to the focus
 * while the item is held. Interacting finds the interactor's holder and calls Pickup, which clears
 * the old spot, disables the collider, moves the object to the Pickupables layer and lets the
 * holder reparent it. PutDown reverses this, and the collider comes back only when the spot's
 * put-down tween completes. While held, Update keeps the item upright unless freezeRotation is
 * set.
 */
using System.Collections.Generic;
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    public class Pickupable : Interactable
    {
        #region Inspector fields

        /// <summary>
        /// When true, holding sets only the Y euler angle to heldRotation and keeps X and Z; when
        /// false, heldRotationEuler replaces all three.
        /// </summary>
        [SerializeField] 
        private bool onlyRotateY = true;

        [SerializeField] 
        private bool putDownOnStart = true;
        
        /// <summary>
        /// Looked up on a parent; Start puts the item here with the onStart flag when
        /// putDownOnStart is set.
        /// </summary>
        [SerializeField] 
        [FindComponent(SearchStrategy.Parent)]
        private PutDownSpot startSpot;

        /// <summary>
        /// Local position under the holder's holding location;
        /// PickupableHolder.GetHoldPositionForItem also reads it.
        /// </summary>
        [SerializeField] 
        private Vector3 heldOffset;
        
        /// <summary>
        /// When true, every euler axis is set to heldRotation and Update skips the upright
        /// correction.
        /// </summary>
        [SerializeField]
        private bool freezeRotation;
        
        [SerializeField]
        private float heldRotation;
        
        [SerializeField]
        private Vector3 heldRotationEuler;
        
        [SerializeField]
        private float putDownRotation;
        
        /// <summary>
        /// Disabled from Pickup until a put-down tween finishes.
        /// </summary>
        [SerializeField]
        [FindComponent(SearchStrategy.DirectChildren)]
        public Collider pickupableCollider;

        [SerializeField] 
        protected UnityEvent pickupEvent;

        [SerializeField] 
        protected UnityEvent putDownEvent;

        [Header("Coffee specific")]
        [SerializeField]
        private Animator coffeeTiltAnimator;

        [SerializeField]
        private Animator coffeeLevelAnimator;

        [SerializeField]
        private AudioSourceComponent drinkSound;

        /// <summary>
        /// Read once in Awake; if it is empty then, the void filter is used even if entries are
        /// added later.
        /// </summary>
        [SerializeField] 
        private List<ItemType> canInteractWith = new List<ItemType>();
        
        [SerializeField] 
        [FindNestedComponents]
        private ShadowController shadows = new ShadowController();

        private const string EventGroup = "Events";
        private const string HeldTransformGroup = "Held Transform";

        #endregion

        #region API

        public float HeldRotation => heldRotation;

        public Vector3 HeldOffset => heldOffset;

        public PutDownSpot CurrentSpot { get; private set; }
        
        /// <summary>
        /// PickupableHolder adds this to the focus match filters in SwitchToHolding and removes it
        /// in SwitchToIdle.
        /// </summary>
        public IFilter<IInteractable> InteractionFilter { get; private set; }
        
        public bool IsPickedUp { get; private set; }
        
        #endregion

        #region Lifecycle

        /// <summary>
        /// Runs the base Awake first, and builds the filter here so it exists before any Start can
        /// lead to a pickup.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            shadows.Initialize();
            InteractionFilter = BuildInteractionFilter();
        }

        private void Start()
        {
            // Skipped when something already picked the item up before Start ran.
            if (putDownOnStart && startSpot && !IsPickedUp)
                PutDown(startSpot, null, true);
        }

        /// <summary>
        /// Lets the held item target a matching put-down spot, or a non-put-down interactable whose
        /// type is in canInteractWith.
        /// </summary>
        private IFilter<IInteractable> BuildInteractionFilter()
        {
            // Matches put-down spots using this item's type.
            var putDownFilter = new PutDownFilter(type);
            // The inverted type filter matches interactables that are not IPutDownInteractable.
            var notPutDownFilter = new TypeFilter<IInteractable, IPutDownInteractable>().Invert();
            var whitelistFilter = ItemTypeFilter.Make(canInteractWith);
            var canInteractFilter = notPutDownFilter.And(whitelistFilter);

            return putDownFilter.Or(canInteractFilter);
        }

        public void ApplyHeldTransform()
        {
            // Exits outside play mode, so editor calls never move the object.
            if (!Application.isPlaying)
                return;

            var t = transform;
            // Local, so it lands relative to holdingLocation only because PickupableHolder.Hold
            // reparents before calling this.
            t.localPosition = heldOffset;

            if (onlyRotateY)
            {
                // Setting onlyRotateY clears freezeRotation, so the freeze branch below never runs
                // together with it.
                freezeRotation = false;
                // Example: heldRotation 45 with local euler (10, 200, 5) gives (10, 45, 5).
                var euler = t.localEulerAngles;
                euler.y = heldRotation;
                t.localEulerAngles = euler;
            }
            else
            {
                t.localEulerAngles = heldRotationEuler;
            }

            // Example: heldRotation 90 gives (90, 90, 90), overriding heldRotationEuler from the
            // else branch.
            if (freezeRotation)
            {
                onlyRotateY = false;
                var euler = t.localEulerAngles;
                euler.x = heldRotation;
                euler.y = heldRotation;
                euler.z = heldRotation;
                t.localEulerAngles = euler;
            }
        }
        
        private void Update() 
        {
            if (!IsPickedUp)
                return;
            
            if (!freezeRotation)
            {
                // Keeps the held item upright by turning its up axis back to world up every frame.
                var rotationFix = Quaternion.FromToRotation(transform.up, Vector3.up);
                // Multiplying on the left applies the correction in world space on top of the
                // current rotation.
                transform.rotation = rotationFix * transform.rotation;
            }
        }
        
        #endregion 

        #region Logic

        protected override void InteractInternal(IInteractor interactor)
        {
            // If the interactor has no PickupableHolder, Pickup throws when it calls holder.Hold.
            var holder = interactor.ComponentCache.FindComponent<PickupableHolder>(SearchStrategy.Self);
            Pickup(holder);
        }

        public virtual void Pickup(PickupableHolder holder)
        {
            // Moves the whole hierarchy onto the Pickupables layer while it is held.
            gameObject.SetLayerRecursively(LayerMask.NameToLayer("Pickupables"));
            // Fires before the spot is cleared and before the holder takes the item.
            TriggerPickupEvent();

            if (CurrentSpot != null)
                CurrentSpot.Clear();

            // The collider comes back on only when the put-down tween reports completion.
            pickupableCollider.enabled = false;

            // Hold reparents this object and calls ApplyHeldTransform.
            holder.Hold(this);
            shadows.OnPickup();
            
            // Set last, so IsPickedUp is still false during the pickup event and
            // ApplyHeldTransform.
            IsPickedUp = true;
        }

        protected void TriggerPickupEvent() => pickupEvent.Invoke();

        protected void TriggerPutDownEvent() => putDownEvent.Invoke();

        /// <summary>
        /// A null spot still releases the current spot, but then the collider is never turned back
        /// on.
        /// </summary>
        public void PutDown(PutDownSpot spot, float? timeOverride = null, bool onStart = false)
        {
            // Always goes back to Default, whatever layer the object had before its first pickup.
            gameObject.SetLayerRecursively(LayerMask.NameToLayer("Default"));
            
            if (CurrentSpot != null)
                CurrentSpot.Clear();

            CurrentSpot = spot;

            // Subscribes EnableCollider to the completion of the tween returned by PutDown.
            if (CurrentSpot != null)
                CurrentSpot.PutDown(this, putDownRotation, timeOverride, onStart)
                    .onComplete += EnableCollider;

            // Restores the shadow settings captured in Awake, including on the put-down from
            // Start.
            shadows.OnPutDown();

            IsPickedUp = false;

            // Fires last, after IsPickedUp is already false.
            TriggerPutDownEvent();
        }
        /// <summary>
        /// counter is passed unchanged to the CoffeeCounter animator parameter; both animators and
        /// drinkSound must be assigned.
        /// </summary>
        public  void DrinkCoffee(int counter)
        {
            coffeeTiltAnimator.SetTrigger("CoffeeTilt");
            coffeeLevelAnimator.SetInteger("CoffeeCounter", counter);
            drinkSound.InstantiatePlaySound();
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Subscribed to the put-down tween's onComplete in PutDown.
        /// </summary>
        private void EnableCollider() => pickupableCollider.enabled = true;
        
        private void CreatePutDownSpot() 
        {
            // The new spot object takes this item's place in the hierarchy and this item becomes
            // its child.
            var gameObject = new GameObject("Put down spot - " + this.name);
            gameObject.transform.position = transform.position;
            gameObject.transform.parent = transform.parent;
            transform.parent = gameObject.transform;

            gameObject.AddComponent<SphereCollider>();
            var spot = gameObject.AddComponent<PutDownSpot>();
            var inter = gameObject.AddComponent<PutDownInteractable>();
            
            // Both components are added at runtime, so FindComponents is called on each of them
            // here.
            spot.FindComponents();
            inter.FindComponents();

            // Points at the new spot without calling PutDownSpot.PutDown, so no tween runs.
            CurrentSpot = spot;
        }

        #endregion

        #region Inner

        /// <summary>
        /// Swaps the renderer's shadow settings while the item is held and restores them on
        /// put-down.
        /// </summary>
        [System.Serializable]
        private class ShadowController
        {
            [SerializeField]
            [FindComponent(SearchStrategy.Self)]
            private Renderer renderer;

            [SerializeField]
            private bool changeShadowsWhileHolding = true;

            [SerializeField]
            private ShadowSettings settingsWhileHolding;

            /// <summary>
            /// Captured once in Initialize; renderer shadow changes made after Awake are
            /// overwritten on put-down.
            /// </summary>
            private ShadowSettings normalSettings;

            public void Initialize()
            {
                // With no renderer the shadow swap is switched off, so the later calls do nothing.
                if (renderer == null)
                {
                    changeShadowsWhileHolding = false;
                    return;
                }

                if (changeShadowsWhileHolding)
                {
                    // Saves the shadow settings from before pickup so they can be restored on
                    // put-down.
                    normalSettings = ShadowSettings.GetCurrent(renderer);
                }
            }

            /// <summary>
            /// Relies on Initialize having run in Awake, which turns the swap off when there is no
            /// renderer.
            /// </summary>
            public void OnPickup()
            {
                if (changeShadowsWhileHolding)
                    settingsWhileHolding.Apply(renderer);
            }

            public void OnPutDown()
            {
                if (changeShadowsWhileHolding)
                    normalSettings.Apply(renderer);
            }
        }

        [System.Serializable]
        private class ShadowSettings
        {
            [SerializeField]
            private UnityEngine.Rendering.ShadowCastingMode castingMode;

            [SerializeField]
            private bool receiveShadows = true;

            /// <summary>
            /// Builds a new snapshot from the renderer's two shadow values, so later renderer
            /// changes do not alter it.
            /// </summary>
            public static ShadowSettings GetCurrent(Renderer renderer) => new ShadowSettings
            {
                castingMode = renderer.shadowCastingMode,
                receiveShadows = renderer.receiveShadows,
            };

            public void Apply(Renderer renderer)
            {
                renderer.shadowCastingMode = castingMode;
                renderer.receiveShadows = receiveShadows;
            }
        }

        #endregion
    }
}
