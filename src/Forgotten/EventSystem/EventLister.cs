/*
 * Walks the event tree depth-first and writes a text outline with one line for each plain event,
 * group and repeatable, indented by nesting depth and tagged with its dotted index path.
 * indexStack holds the index chosen at each level: ProcessList pushes a child's index before
 * visiting it and pops it afterwards, so AddNameLine always sees the path of the event being
 * named. Components and blinks hand the visit to their wrapped event and add no line of their own.
 * BuildList clears both buffers first, so each call starts from an empty outline.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Melvilia.Forgotten.EventSystem;

namespace Forgotten.EventSystem
{
   public class EventLister : IGameEventVisitor<bool>
   {
      private readonly IReadOnlyList<IGameEvent> gameEvents;

      private readonly StringBuilder builder = new();
      private readonly List<int> indexStack = new();

      public EventLister(IReadOnlyList<IGameEvent> gameEvents)
      {
         this.gameEvents = gameEvents;
      }

      public string BuildList()
      {
         builder.Clear();
         indexStack.Clear();
         ProcessList(gameEvents);
         return builder.ToString();
      }

      bool IGameEventVisitor<bool>.GameEvent(GameEvent gameEvent)
      {
         AddNameLine(gameEvent);
         return true;
      }

      bool IGameEventVisitor<bool>.Component(GameEventComponent component)
      {
         return component.Event.Accept(this);
      }

      bool IGameEventVisitor<bool>.Group(EventGroup group)
      {
         AddNameLine(group);
         ProcessList(group.Events);
         return true;
      }

      bool IGameEventVisitor<bool>.Repeatable(RepeatableGameEvent repeatable)
      {
         AddNameLine(repeatable);
         ProcessList(repeatable.Events);
         return true;
      }

      bool IGameEventVisitor<bool>.Blink(BlinkEvent blinkEvent)
      {
         return blinkEvent.Event.Accept(this);
      }

      private void ProcessList(IReadOnlyList<IGameEvent> eventList)
      {
         for (var i = 0; i < eventList.Count; i++)
         {
            var gameEvent = eventList[i];
            // Pushing before Accept lets nested visits extend the path; popping afterwards
            // restores it for the next sibling.
            indexStack.Add(i);
            gameEvent.Accept(this);
            indexStack.RemoveAt(indexStack.Count - 1);
         }
      }

      /// <summary>
      /// Relies on being reached from inside ProcessList, where the stack holds at least one index.
      /// Example: stack {2, 0} gives one indent step and the line "  [2.0]: Name"; a top-level
      /// event at index 3 gets no indent and "[3]: Name".
      /// </summary>
      private void AddNameLine(IGameEvent gameEvent)
      {
         // Create indent based on depth
         var indent = string.Join(string.Empty, Enumerable.Repeat("  ", indexStack.Count - 1));

         // Print name with index path
         var indexString = string.Join(".", indexStack);
         var namedIndex = indent + "[" + indexString + "]: " + gameEvent.Name;

         builder.AppendLine(namedIndex);
      }
   }
}
