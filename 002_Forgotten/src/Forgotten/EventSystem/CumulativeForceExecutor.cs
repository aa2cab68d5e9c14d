using System.Collections.Generic;
using Melvilia.Forgotten.EventSystem;

namespace Forgotten.EventSystem
{
   public class CumulativeForceExecutor : IGameEventVisitor<int>
   {
      private readonly IReadOnlyList<IGameEvent> gameEvents;

      private IndexPath indexPath;

      public CumulativeForceExecutor(IReadOnlyList<IGameEvent> gameEvents)
      {
         this.gameEvents = gameEvents;
      }

      public int ExecuteEventsUntil(params int[] indices)
      {
         indexPath = new IndexPath(indices);
         return ExecuteList(gameEvents);
      }

      int IGameEventVisitor<int>.GameEvent(GameEvent gameEvent)
      {
         gameEvent.ForceExecute();
         // One per leaf, so the total counts force-executed GameEvents.
         return 1;
      }

      int IGameEventVisitor<int>.Component(GameEventComponent component)
      {
         return component.Event.Accept(this);
      }

      int IGameEventVisitor<int>.Group(EventGroup group)
      {
         return ExecuteList(group.Events);
      }

      int IGameEventVisitor<int>.Repeatable(RepeatableGameEvent repeatable)
      {
         return ExecuteList(repeatable.Events);
      }

      int IGameEventVisitor<int>.Blink(BlinkEvent blinkEvent)
      {
         return blinkEvent.Event.Accept(this);
      }

      private int ExecuteList(IReadOnlyList<IGameEvent> eventList)
      {
         var executeCount = 0;

         // Every list visited, at any depth, reads the next path entry as a count of leading
         // events to run. For example, {2, 1, 3} over two top-level groups runs one event of the
         // first and three of the second.
         var eventsToExecuteCount = indexPath.MoveNextIndex();
         for (var i = 0; i < eventsToExecuteCount; i++)
         {
            var nestedEvent = eventList[i];
            executeCount += nestedEvent.Accept(this);
         }

         return executeCount;
      }
   }
}
