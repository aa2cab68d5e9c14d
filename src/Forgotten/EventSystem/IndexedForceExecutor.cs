/*
 * Force-executes one plain event addressed by an index path, such as {2, 1} for child 1 of
 * top-level event 2. Groups and repeatables each consume the next index to choose a child;
 * components and blinks pass through without consuming one. Reaching a plain event with indices
 * left over logs an error and returns false. Already executed events are run again, as no Executed
 * check is made.
 */
using System.Collections.Generic;
using Melvilia.Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten.EventSystem
{
   public class IndexedForceExecutor : IGameEventVisitor<bool>
   {
      private readonly IReadOnlyList<IGameEvent> gameEvents;

      private IndexPath indices;

      public IndexedForceExecutor(IReadOnlyList<IGameEvent> gameEvents)
      {
         this.gameEvents = gameEvents;
      }

      /// <summary>
      /// An index out of a list's range, or a path too short to reach a plain event, throws on the
      /// array or list access.
      /// </summary>
      public bool ExecuteAt(params int[] indexPath)
      {
         indices = new IndexPath(indexPath);
         var currentIndex = indices.MoveNextIndex();
         return gameEvents[currentIndex].Accept(this);
      }

      public bool GameEvent(GameEvent gameEvent)
      {
         if (!AssertLeaf())
            return false;

         gameEvent.ForceExecute();
         return true;
      }

      public bool Component(GameEventComponent component)
      {
         return component.Event.Accept(this);
      }

      public bool Blink(BlinkEvent blinkEvent)
      {
         return blinkEvent.Event.Accept(this);
      }

      public bool Group(EventGroup group)
      {
         var currentIndex = indices.MoveNextIndex();
         return group.Events[currentIndex].Accept(this);
      }

      public bool Repeatable(RepeatableGameEvent repeatable)
      {
         var currentIndex = indices.MoveNextIndex();
         return repeatable.Events[currentIndex].Accept(this);
      }

      /// <summary>
      /// True only when every index has been consumed; otherwise the path pointed beneath a plain
      /// event, which has no children.
      /// </summary>
      private bool AssertLeaf()
      {
         if (indices.Finished)
            return true;

         Debug.LogError($"Could not find child index beyond entry at {indices.CurrentIndex}");
         return false;
      }
   }
}
