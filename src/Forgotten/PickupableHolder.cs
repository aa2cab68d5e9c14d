/*
 * Tracks the item the player is carrying and steers the interaction focus to match. While idle,
 * LocationFilter sits among the focus's failure filters. While holding, LocationFilter is removed
 * and the held item's own interaction filter is added to the match filters. Holding a coffee item
 * also sets it as the focus's coffee interactable, and putting it down clears that.
 */
using Chinchillada.Foundation;
using UnityEngine;


namespace Forgotten
{
    public class PickupableHolder : ChinchilladaBehaviour
    {
        #region Inspector fields

        [SerializeField]
        private Transform holdingLocation;

        [SerializeField]
        [FindComponent(SearchStrategy.InScene)]
        private PlayerController player;

        [SerializeField]
        [FindComponent(SearchStrategy.Parent)]
        private InteractionFocus focus;

        [SerializeField]
        private ItemType coffeeItemType;

        #endregion

        #region API

        public Pickupable HeldItem { get; private set; }

        #endregion

        #region Lifecycle

        private void Start() => SwitchToIdle();

        #endregion

        #region Logic

        public Vector3 GetHoldPositionForItem(Pickupable item) => 
            Math.PointTW(item.HeldOffset, holdingLocation);

        public Vector3 GetHoldRotationForItem(Pickupable item) => 
            (player.transform.rotation * Quaternion.Euler(0, item.HeldRotation, 0)).eulerAngles;
        
        public void Hold(Pickupable pickupable)
        {
            // HeldItem must be set before SwitchToHolding, which reads its InteractionFilter.
            HeldItem = pickupable;
            SwitchToHolding();

            pickupable.transform.parent = holdingLocation;
            pickupable.ApplyHeldTransform();

            if (HeldItem.Type == coffeeItemType)
                focus.CoffeeInteractable = HeldItem;
        }
        
        public void PutDown(PutDownSpot spot)
        {
            // Clears the coffee link while HeldItem is still set.
            if (HeldItem.Type == coffeeItemType)
                focus.CoffeeInteractable = null;
            
            HeldItem.PutDown(spot);
            // SwitchToIdle must run before HeldItem is cleared so the item's filter is removed
            // from the match filters.
            SwitchToIdle();

            HeldItem = null;
        }

        #endregion

        #region Helpers

        public void SwitchToIdle()
        {
            // On Start nothing is held, so only the failure filter is added.
            if (HeldItem)
                focus.MatchFilters.Remove(HeldItem.InteractionFilter);

            focus.FailureFilters.Add(LocationFilter);
        }
        
        private void SwitchToHolding()
        {
            focus.FailureFilters.Remove(LocationFilter);
            focus.MatchFilters.Add(HeldItem.InteractionFilter);
        }

        #endregion

        private static readonly TypeFilter<IInteractable, IPutDownInteractable> LocationFilter = 
            new TypeFilter<IInteractable, IPutDownInteractable>();
    }
}
