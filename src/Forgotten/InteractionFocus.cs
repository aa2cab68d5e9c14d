using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Chinchillada.Foundation;
using Forgotten.DataBankSystem;
using Forgotten.EventSystem;

using Sirenix.Serialization;

using UnityEngine;
using UnityEngine.Events;

using Debug = UnityEngine.Debug;

namespace Forgotten
{
    /// <summary>
    /// Focuses on the nearest interactable to the camera
    /// </summary>
    public class InteractionFocus : BehaviourWithGizmos
    {
        /// <summary>
        /// Holds only objects that pass ValidateInteractable; entries are added and removed in
        /// OnTriggerStay, not only in OnTriggerExit.
        /// </summary>
        private List<Interactable> interactablesInRange = new();
        private List<Interactable> coffeeInteractablesInRange = new();
        [OdinSerialize]
        private HashSet<IFilter<IInteractable>> failureFilters = new();
        [SerializeField]
        private RaycastSettings rayCastSettings;
        [SerializeField]
        private IRayCaster rayCaster;
        [SerializeField]
        [FindComponent]
        private Transform head;
        [SerializeField]
        private bool logFocusChanges;
        [SerializeField]
        private bool useProximityDot;
        
        private bool interactionOn = true;

        //coffee things
        private Pickupable coffeeInteractable;
        public UnityEvent OnFocus;
        public UnityEvent OnUnfocus;
        
        [SerializeField] private BankInteger coffeeDrinkCounter;
        [SerializeField] private ActionComponent drinkAction;

        [SerializeField]
        private float drinkDelay = 1.25f;
        
        private bool isDrinkingCoffee;

        public List<Interactable> InteractablesInRange => interactablesInRange;

        public List<Interactable> CoffeeInteractablesInRange => coffeeInteractablesInRange;

        /// <summary>
        /// Contains all interactables that match any of these filters.
        /// If the hashset is empty, we treat it as no filtering and match everything that succeeds the failure filters.
        /// </summary>
        public HashSet<IFilter<IInteractable>> MatchFilters { get; } = new();

        public IInteractable CurrentFocus { get; private set; }
        public IInteractable WouldBeCurrentFocus { get; private set; }

        [UsedImplicitly]
        public bool UseProximityDot
        {
            get => useProximityDot;
            set => useProximityDot = value;
        }

        public bool InteractionOn
        {
            get => interactionOn;
            set
            {
                interactionOn = value;
                if (!value) ResetFocus();
            }
        }

        /// <summary>
        /// Used to display where the coffee lid (pickupable) goes
        /// </summary>
        public Pickupable CoffeeInteractable
        {
            get => coffeeInteractable; set => coffeeInteractable = value;
        }

        public HashSet<IFilter<IInteractable>> FailureFilters => failureFilters;

        private void OnTriggerStay(Collider other)
        {
            if (!other.TryGetComponent(out IInteractable interactable)) return;
            // With proximity dots off, the range lists are never filled, though OnTriggerExit
            // still removes from them.
            if (!useProximityDot) return;

            if (ValidateInteractable(interactable))
            {
                // Re-validated every physics step while inside the trigger, so an object that
                // stops being interactive or starts matching a failure filter drops out without
                // leaving the trigger.
                if (!interactablesInRange.Contains(interactable))
                {
                    interactablesInRange.Add(interactable as Interactable);
                }
            }
            else
            {
                interactablesInRange.Remove(interactable as Interactable);
            }

            if (ValidateInteractableCoffee(interactable))
            {
                if (!coffeeInteractablesInRange.Contains(interactable))
                {
                    coffeeInteractablesInRange.Add(interactable as Interactable);
                }
            }
            else
            {
                coffeeInteractablesInRange.Remove(interactable as Interactable);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.TryGetComponent(out IInteractable interactable))
            {
                interactablesInRange.Remove(interactable as Interactable);
                coffeeInteractablesInRange.Remove(interactable as Interactable);
            }
        }

        /// <summary>
        /// Validates if an interactable matches the interactable/focus filter settings of this interaction focus object.
        /// </summary>
        /// <param name="interactable">the target to validate</param>
        /// <returns>validation success</returns>
        public bool ValidateInteractable(IInteractable interactable)
        {
            if (interactable == null || !interactable.IsInteractive) return false;
            // An empty MatchFilters set means no restriction; once it holds at least one filter,
            // the target has to match at least one of them.
            if (MatchFilters.Any() && !MatchFilters.Any(filter => filter.Validate(interactable))) return false;
            // Failure filters are checked last and reject on any single match, even when a match
            // filter accepted the target.
            if (FailureFilters.Any(filter => filter.Validate(interactable))) return false;
            return true;
        }
        
        public bool ValidateInteractableCoffee(IInteractable interactable)
        {
            if(coffeeInteractable == null || interactable == null || !interactable.IsInteractive)
                return false;
            // A target that passes the coffee lid's own filter is rejected here, so this list
            // holds only what the lid's filter does not accept.
            if (coffeeInteractable.InteractionFilter.Validate(interactable))
                return false;
            if (interactable is PutDownInteractable)
                return false;
            if(FailureFilters.Any(filter => filter.Validate(interactable)))
                return false;
            
            return true;
        }

        private void Update()
        {
            UpdateFocus();

            // The would-be focus is tracked while a coffee lid is assigned; once it is cleared,
            // one more check clears the last WouldBeFocussed flag.
            if (coffeeInteractable != null || WouldBeCurrentFocus != null)
                CheckWouldBeFocus();
        }

        /// <summary>
        /// Set"s the currentFocus to Null and invokes unfocus on the interaction target
        /// </summary>
        public void ResetFocus()
        {
            // The listener event is raised even when nothing was focused.
            OnUnfocus.Invoke();
            CurrentFocus?.OnUnfocus();
            CurrentFocus = null;
        }

        private void UpdateFocus()
        {
            if (!interactionOn) return;
            var target = rayCaster.GetNearest<IInteractable>(head.position, head.forward, rayCastSettings, ValidateInteractable);
            // Returning early on the same target stops OnFocus and OnUnfocus from firing every
            // frame while the player keeps looking at one object.
            if (target == CurrentFocus) return;
            FocusOn(target);
        }

        private void CheckWouldBeFocus()
        {
            // With interaction off there is no would-be focus, as there is no focus.
            var target = interactionOn ? rayCaster.GetNearest<IInteractable>(head.position, head.forward, rayCastSettings, ValidateInteractableCoffee) : null;
            if (target == WouldBeCurrentFocus) return;

            // The old target's flag is cleared before the new one is set, so at most one
            // Interactable carries WouldBeFocussed at a time.
            if (WouldBeCurrentFocus as Interactable != null)
                (WouldBeCurrentFocus as Interactable).WouldBeFocussed = false;
            if (target as Interactable != null)
                (target as Interactable).WouldBeFocussed = true;
            
            WouldBeCurrentFocus = target;
        }

        /// <summary>
        /// Set target as the current focus. Only sets the focus if it passes all focus filters.
        /// Also invokes the focus and unfocus functions on the involved interactables.
        /// </summary>
        /// <param name="target">the target we want to invoke focus on</param>
        private void FocusOn(IInteractable target)
        {
            if (logFocusChanges) LogFocusChange(target);

            if (target == null) OnUnfocus.Invoke();
            else OnFocus.Invoke();

            // Order matters: the old focus is unfocused before the new one is focused, so shared
            // highlight and prompt state ends with the new target.
            CurrentFocus?.OnUnfocus();
            CurrentFocus = target;
            CurrentFocus?.OnFocus();
        }

        protected override void DrawGizmos()
        {
            rayCaster.DrawGizmos();
        }

        private void LogFocusChange(IInteractable newTarget)
        {
            var newName = newTarget?.ToString() ?? "Null";
            var currentName = CurrentFocus?.ToString() ?? "Null";
            Debug.Log(
                "Focus changing from " + currentName +
                " to " + newName
            );
        }

        /// <summary>
        /// Game specific method for drinking coffee
        /// </summary>
        public void DrinkCoffee()
        {
            if (coffeeInteractable == null) return;
            
            // Drinking needs a positive counter and interaction switched on; the flag then blocks
            // repeat calls until drinkDelay seconds have passed.
            if (coffeeDrinkCounter.Value > 0 && interactionOn)
            {
                if(isDrinkingCoffee)
                    return;

                isDrinkingCoffee = true;
                coffeeInteractable.DrinkCoffee(coffeeDrinkCounter);
                drinkAction.Execute();
                StartCoroutine(DrinkingCoffeeDelay());
            }
        }
        
        private IEnumerator DrinkingCoffeeDelay()
        {
            yield return new WaitForSeconds(drinkDelay);
            isDrinkingCoffee = false;
        }
    }
}
