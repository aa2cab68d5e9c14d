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
         if (gameEvent.Executed)
            return 0;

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

         // Along the path, the events before the named one run whole and the named one reads the
         // next entry; a list off the path, or past its end, runs whole. For example, {3, 1} runs
         // events 0 to 2, then the first two events of event 3.
         var path = indexPath;
         var lastIndex = path is { Finished: false } ? path.MoveNextIndex() : eventList.Count - 1;
         for (var i = 0; i <= lastIndex; i++)
         {
            indexPath = i == lastIndex ? path : null;
            executeCount += eventList[i].Accept(this);
         }

         indexPath = path;
         return executeCount;
      }
   }
}
