/*
 * IndexPath is a cursor over an int array that the executors use to step down nested event lists.
 * The other types are conditions and actions for carrying items: checks on a holder, a pickupable
 * and a put-down spot, and actions that pick up and put down. References come from FindComponent
 * with Parent or GrandParent search, except in IsHoldingTypeCondition, whose fields are set in the
 * inspector.
 */
using Chinchillada.Foundation;

namespace Forgotten.EventSystem
{
   /// <summary>
   /// Example {3, 1}: the first MoveNextIndex returns 3, the second returns 1 and makes Finished
   /// true, a third throws IndexOutOfRangeException.
   /// </summary>
   public class IndexPath
   {
      private readonly int[] indices;

      public int CurrentIndex { get; private set; }

      /// <summary>
      /// An empty array is finished from the start.
      /// </summary>
      public bool Finished => CurrentIndex == indices.Length;

      public IndexPath(int[] indexPath)
      {
         indices = indexPath;
         CurrentIndex = 0;
      }

      public int MoveNextIndex()
      {
         return indices[CurrentIndex++];
      }
   }

   [System.Serializable]
   public class IsHoldingAnythingCondition : ConditionBase
   {
      [UnityEngine.SerializeField]
      [FindComponent(SearchStrategy.Parent)]
      private PickupableHolder holder;

      public override bool IsSatisfied()
      {
         return holder.HeldItem != null;
      }
   }

   [System.Serializable]
   public class IsHoldingTypeCondition : ConditionBase
   {
      [UnityEngine.SerializeField] private PickupableHolder holder = null;
      [UnityEngine.SerializeField] private ItemType type = null;
      /// <summary>
      /// An empty hand fails before Type is read.
      /// </summary>
      public override bool IsSatisfied() => holder.HeldItem != null && holder.HeldItem.Type == type;
   }

   [System.Serializable]
   public class IsPickedUpCondition : ConditionBase
   {
      [UnityEngine.SerializeField]
      [FindComponent(SearchStrategy.Parent)]
      private Pickupable pickupable;

      public override bool IsSatisfied()
      {
         return pickupable.IsPickedUp;
      }
   }

   [System.Serializable]
   public class IsSpotOccupiedCondition : ConditionBase
   {
      [UnityEngine.SerializeField]
      [FindComponent(SearchStrategy.Parent)]
      private PutDownSpot spot;

      public override bool IsSatisfied()
      {
         return spot.IsOccupied;
      }
   }

   [System.Serializable]
   public class PickupAction : ActionBase
   {
      [UnityEngine.SerializeField]
      [FindComponent(SearchStrategy.Parent)]
      private Pickupable pickupable;

      [UnityEngine.SerializeField]
      [FindComponent(SearchStrategy.GrandParent)]
      private PickupableHolder holder;

      public override void Execute()
      {
         pickupable.Pickup(holder);
      }
   }

   [System.Serializable]
   public class PutdownAction : ActionBase
   {
      [UnityEngine.SerializeField]
      [FindComponent(SearchStrategy.GrandParent)]
      private PickupableHolder holder;

      [UnityEngine.SerializeField]
      [FindComponent(SearchStrategy.Parent)]
      private PutDownSpot spot;

      public override void Execute()
      {
         // Without a found holder, the first PickupableHolder in the scene is looked up and kept
         // for later calls.
         if(holder == null)
            holder = UnityEngine.Object.FindFirstObjectByType<PickupableHolder>();
         holder.PutDown(spot);
      }
   }
}
