/*
 * Interactables that, when used, make the interactor's PickupableHolder put its item down at a
 * spot. The base class does the put-down, and subclasses decide which spot to use and whether one
 * is free.
 */
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten
{
    /// <summary>
    /// Interactable that puts down an item at the given spot.
    /// </summary>
    public class PutDownInteractable : PutDownInteractableBase
    {
        #region Inspector fields

        [SerializeField]
        [FindComponent(SearchStrategy.Self)]
        private PutDownSpot spot;

        #endregion
        
        #region API
        
        public override bool HasEmptySpot => !spot.IsOccupied;

        public override PutDownSpot GetSpot() => spot;

        #endregion
    }
    
    public abstract class PutDownInteractableBase : Interactable, IPutDownInteractable
    {
        protected override void InteractInternal(IInteractor interactor)
        {
            // The holder is found on the interactor's own object, and the spot chosen by the
            // subclass is passed to it.
            var holder = interactor.ComponentCache.FindComponent<PickupableHolder>(SearchStrategy.Self);
            var spot = GetSpot();
            holder.PutDown(spot);
        }

        public abstract bool HasEmptySpot { get; }

        public abstract PutDownSpot GetSpot();
    }
}
