/*
 * Two event parts tied to scene components: InspectAction calls Inspect on an Inspectable found on
 * a parent, and IsInteractedWithCondition hooks the subscriber that EventCondition hands it to an
 * IInteractable's InteractEvent.
 */
using Melvilia.Forgotten.EventSystem;
using Chinchillada.Foundation;
using UnityEngine;
using Inspectable = Melvilia.Forgotten.Inspectable;

namespace Forgotten.EventSystem
{
   [System.Serializable]
   public class InspectAction : ActionBase
   {
      [SerializeField]
      [FindComponent(SearchStrategy.Parent)]
      private Inspectable inspectable;

      public override void Execute()
      {
         inspectable.Inspect();
      }
   }

   [System.Serializable]
   public class IsInteractedWithCondition : EventCondition
   {
      [SerializeField]
      [FindComponent]
      private IInteractable interactable;

      protected override void Subscribe(System.Action subscriber) => interactable.InteractEvent += subscriber;
      protected override void Unsubscribe(System.Action subscriber) => interactable.InteractEvent -= subscriber;
   }
}
