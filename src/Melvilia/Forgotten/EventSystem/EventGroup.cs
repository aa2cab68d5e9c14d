/*
 * Treats a list of nested game events as one event. Setup, ForceExecute and ForgetExecution go to
 * each event in list order, TryExecute gives each unfinished event one try per call, and Undo
 * walks the list backwards.
 */
using System.Collections.Generic;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace Melvilia.Forgotten.EventSystem
{
   /// <summary>
   /// A named list of events, each run on its own conditions. The group counts as executed once all
   /// of them have run.
   /// </summary>
   public class EventGroup : IGameEvent
   {
      [field: SerializeField]
      public string Name { get; set; }

      [field: SerializeField]
      public bool Skip { get; set; }

      /// <summary>
      /// TrueForAll gives true for an empty list, so a group with no events counts as executed from
      /// the start.
      /// </summary>
      public bool Executed => Events.TrueForAll(gameEvent => gameEvent.Executed);

      [field: SerializeField, FindNestedComponents]
      public List<IGameEvent> Events { get; } = new();

      public void Setup()
      {
         foreach (var gameEvent in Events)
            gameEvent.Setup();
      }

      public bool TryExecute()
      {
         foreach (var gameEvent in Events)
         {
            // Events that have already run are not retried. A Skip event is passed over only while
            // the static skip mode is on, and while it stays unrun the group is not executed.
            if (gameEvent.Executed || gameEvent.Skip && EventManager.SkipModeStatic)
               continue;

            gameEvent.TryExecute();
         }

         return Executed;
      }

      public void Undo()
      {
         for (var i = Events.Count - 1; i >= 0; i--)
            Events[i].Undo();
      }

      public void ForceExecute()
      {
         foreach (var gameEvent in Events)
            gameEvent.ForceExecute();
      }

      public void ForgetExecution()
      {
         foreach (var gameEvent in Events)
            gameEvent.ForgetExecution();
      }

      public T Accept<T>(IGameEventVisitor<T> visitor)
      {
         return visitor.Group(this);
      }
   }
}
