/*
 * Finds and force-executes the next plain event not yet executed in depth-first order, one per
 * ExecuteNext call. Each visit returns the event it ran, or null when nothing under it was left,
 * so ExecuteNextInList stops at the first non-null result. The trace is rebuilt on each call: the
 * leaf goes in first and each group or repeatable is pushed in front while returning upward, so it
 * reads from the top-level container down to the leaf. Components and blinks pass straight through
 * and do not appear.
 */
using System.Collections.Generic;
using Melvilia.Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten.EventSystem
{
   public class IncrementalForceExecutor : IGameEventVisitor<IGameEvent>
   {
      private readonly IReadOnlyList<IGameEvent> gameEvents;
      /// <summary>
      /// ExecuteNext returns this list itself, so the next call clears and refills what the caller
      /// holds.
      /// </summary>
      private readonly LinkedList<IGameEvent> stackTrace = new();

      public IncrementalForceExecutor(IReadOnlyList<IGameEvent> gameEvents)
      {
         this.gameEvents = gameEvents;
      }

      public IReadOnlyCollection<IGameEvent> ExecuteNext()
      {
         stackTrace.Clear();
         ExecuteNextInList(gameEvents);
         return stackTrace;
      }

      IGameEvent IGameEventVisitor<IGameEvent>.GameEvent(GameEvent gameEvent)
      {
         // Skip already executed events
         if (gameEvent.Executed)
            return null;

         gameEvent.ForceExecute();

         // AddFirst because enclosing containers are added afterwards, each in front. Example: a
         // leaf at 0.1 inside a group gives [group, leaf].
         stackTrace.AddFirst(gameEvent);
         return gameEvent;
      }

      IGameEvent IGameEventVisitor<IGameEvent>.Blink(BlinkEvent blinkEvent)
      {
         return blinkEvent.Event.Accept(this);
      }

      IGameEvent IGameEventVisitor<IGameEvent>.Component(GameEventComponent component)
      {
         return component.Event.Accept(this);
      }

      IGameEvent IGameEventVisitor<IGameEvent>.Group(EventGroup group)
      {
         var child = ExecuteNextInList(group.Events);
         AddNested(group, child);
         return child;
      }

      /// <summary>
      /// ForceExecute leaves the child's Executed flag set, and RepeatableGameEvent.TryExecute
      /// passes over executed children, hence the warning.
      /// </summary>
      IGameEvent IGameEventVisitor<IGameEvent>.Repeatable(RepeatableGameEvent repeatable)
      {
         var child = ExecuteNextInList(repeatable.Events);
         if (child == null)
            return null;

         AddNested(repeatable, child);
         Debug.LogWarning(
            $"Executed sub-event of {typeof(RepeatableGameEvent)} [{repeatable.Name}] - {child.Name}. " +
            $"To support the incremental execution, this event wont repeat anymore in this scene this session, which may deviate from expected behaviour.");
         return child;
      }

      private IGameEvent ExecuteNextInList(IEnumerable<IGameEvent> eventList)
      {
         foreach (var gameEvent in eventList)
         {
            var executed = gameEvent.Accept(this);
            if (executed != null)
               return executed;
         }

         return null;
      }

      /// <summary>
      /// Containers whose children had nothing left to run stay out of the trace.
      /// </summary>
      private void AddNested(IGameEvent parent, IGameEvent child)
      {
         if (child != null)
            stackTrace.AddFirst(parent);
      }
   }
}
