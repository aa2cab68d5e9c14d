/*
 * Game events pair condition objects with actions, and an EventManager runs each event's actions
 * once its conditions hold. Manager builds a manager whose private events list is swapped for the
 * given events. Record actions write into a shared log, so execution and undo order can be
 * compared, and NewFlag supplies SharedBool conditions. The later tests drive the Phase 1 event
 * tree through console commands and check bank comparisons, which write a result and restore the
 * old value on undo.
 */
using System;
using System.Collections.Generic;
using Chinchillada.Foundation;
using Example;
using Forgotten.DataBankSystem;
using Forgotten.EventSystem;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EventTests : GameTest
    {
        /// <summary>An action that notes each Execute and Undo, or throws when told to.</summary>
        private class Record : ActionBase
        {
            /// <summary>
            /// Shared between the Record instances of a test, so one list shows the order across
            /// actions and undos.
            /// </summary>
            public readonly List<string> Log;
            public readonly string Label;
            public bool Throws;

            public Record(List<string> log, string label)
            {
                Log = log;
                Label = label;
            }

            public override void Execute()
            {
                // The throw comes before logging, so a broken action leaves no entry.
                if (Throws) throw new InvalidOperationException(Label + " broke");
                Log.Add(Label);
            }

            public override void Undo() => Log.Add("undo " + Label);
        }

        private static SharedBool NewFlag(bool value = false)
        {
            var flag = ScriptableObject.CreateInstance<SharedBool>();
            flag.Value = value;
            return flag;
        }

        /// <summary>
        /// The list is replaced right after AddComponent, before any frame is stepped, so the
        /// manager checks only these events.
        /// </summary>
        private static EventManager Manager(params IGameEvent[] events)
        {
            var manager = new GameObject("Event Manager").AddComponent<EventManager>();
            EngineHost.SetField(manager, "events", new List<IGameEvent>(events));
            return manager;
        }

        /// <summary>
        /// Scene flags carry a "Phase 1_" prefix. List.Find returns null for an unknown name, so a
        /// misspelt name fails with a NullReferenceException.
        /// </summary>
        private static bool Flag(string name) =>
            Find<Forgotten.FlagBank>("Flag Bank").Flags.Find(f => f.name == "Phase 1_" + name).Value;

        [Fact]
        public void Phase1StoryBeatsFireOnceTheirFlagsAreSet()
        {
            EngineHost.LoadScene("Phase 1");
            EngineHost.Step(Frame);
            Assert.True(Flag("Awake"));
            Assert.True(Flag("LightOn"));            // set by SetFlag in the same frame, read by FlagSetCondition
            Assert.False(Flag("DoorOpen"));

            // Waiting a second changes nothing, because the door waits on DoorUnlocked; once that
            // is set, each following frame completes one more beat.
            EngineHost.Run(1f);
            Assert.False(Flag("DoorOpen"));

            Find<Forgotten.FlagBank>("Flag Bank").Flags.Find(f => f.name == "Phase 1_DoorUnlocked").Value = true;
            EngineHost.Step(Frame);
            Assert.True(Flag("DoorOpen"));
            EngineHost.Step(Frame);
            Assert.True(Flag("LeftTheRoom"));
        }

        [Fact]
        public void GameEventRunsItsActionsOnceWhenBothConditionsHoldAndUndoesThemBackwards()
        {
            var log = new List<string>();
            var first = NewFlag();
            var second = NewFlag();
            // Scenes.Event makes an event with one action and the given flags as conditions; a
            // second action is appended so the undo order can be seen.
            var gameEvent = Scenes.Event("Both", new Record(log, "a"), first, second);
            gameEvent.Actions.Add(new Record(log, "b"));
            Manager(gameEvent);

            first.Value = true;
            EngineHost.Run(0.1f);
            // One satisfied condition is not enough, and nothing runs until both hold.
            Assert.Empty(log);

            second.Value = true;
            EngineHost.Run(0.1f);
            Assert.Equal(new[] { "a", "b" }, log);

            gameEvent.Undo();
            // b is undone before a, the reverse of execution order, and the event no longer counts
            // as executed.
            Assert.Equal(new[] { "a", "b", "undo b", "undo a" }, log);
            Assert.False(gameEvent.Executed);
        }

        [Fact]
        public void SkipModeIgnoresSkippedConditionsActionsAndEvents()
        {
            var log = new List<string>();
            var skippedEvent = Scenes.Event("Skipped", new Record(log, "skipped event"));
            skippedEvent.Skip = true;
            var gameEvent = Scenes.Event("Blocked", new Record(log, "runs"), NewFlag());
            gameEvent.Conditions[0].Skip = true;
            gameEvent.Actions.Add(new Record(log, "skipped action") { Skip = true });
            Manager(skippedEvent, gameEvent);

            // SkipModeStatic is static and would outlive this test, so it is reset in a finally
            // block. In skip mode the Skipped event does not run, the unmet condition marked Skip
            // no longer blocks, and the action marked Skip is left out, leaving only "runs".
            EventManager.SkipModeStatic = true;
            try
            {
                EngineHost.Step(Frame);
            }
            finally
            {
                EventManager.SkipModeStatic = false;
            }
            Assert.Equal(new[] { "runs" }, log);
        }

        [Fact]
        public void AnExceptionInAnEventIsLoggedWithItsName()
        {
            Manager(Scenes.Event("Boom", new Record(new List<string>(), "fuse") { Throws = true }));
            EngineHost.Step(Frame);

            // The manager logs both the event's name and the exception message.
            Assert.Contains("Exception occurred in game event Boom", Logs);
            Assert.Contains(Logs, l => l.Contains("fuse broke"));
        }

        [Fact]
        public void ConsoleCommandsWalkTheEventTree()
        {
            // No frame is stepped after loading, so every event here runs only through the console
            // commands. Indices nest with a dot, so 1.1 is the second child of event 1.
            EngineHost.LoadScene("Phase 1");

            Assert.Equal("[0]: Wake up\n[1]: Morning\n  [1.0]: Turn on the light\n  [1.1]: Open the door\n[2]: Leave the room",
                EngineHost.RunConsoleCommand("EventManager.ListEvents").Replace("\r", ""));
            Assert.Equal("Executed 2 until 1.0", EngineHost.RunConsoleCommand("EventManager.ExecuteEventsUpTo 1.0"));
            Assert.True(Flag("LightOn"));
            Assert.False(Flag("DoorOpen"));
            Assert.Equal("Executed event: Morning/Open the door", EngineHost.RunConsoleCommand("EventManager.ExecuteNextEvent"));
            Assert.Equal("Executed event: Leave the room", EngineHost.RunConsoleCommand("EventManager.ExecuteNextEvent"));
            Assert.Equal("No un-executed event found.", EngineHost.RunConsoleCommand("EventManager.ExecuteNextEvent"));
            Assert.Equal("Could find no unexecuted events up to 2", EngineHost.RunConsoleCommand("EventManager.ExecuteEventsUpTo 2"));

            // With every flag cleared, ExecuteEventAt runs only event 1.1 even though it already
            // ran: DoorOpen comes back, while LightOn, set by 1.0, stays false.
            Find<Forgotten.FlagBank>("Flag Bank").Flags.ForEach(f => f.Value = false);
            Assert.Equal("Executed at 1.1", EngineHost.RunConsoleCommand("EventManager.ExecuteEventAt \"1.1\""));
            Assert.True(Flag("DoorOpen"));
            Assert.False(Flag("LightOn"));
        }

        [Fact]
        public void SingleSuccessPerFrameRunsOneEventAFramePastUnmetOnes()
        {
            var log = new List<string>();
            var manager = Manager(
                Scenes.Event("Waiting", new Record(log, "waiting"), NewFlag()),
                Scenes.Event("A", new Record(log, "a")),
                Scenes.Event("B", new Record(log, "b")));
            // Waiting never holds, yet it does not hold up the rest: A runs on the first frame and
            // B waits for the next.
            manager.SingleSuccessPerFrame = true;

            EngineHost.Step(Frame);
            Assert.Equal(new[] { "a" }, log);
            EngineHost.Step(Frame);
            Assert.Equal(new[] { "a", "b" }, log);
        }

        [Theory]
        [InlineData(3, ArithmeticComparisonOperator.Less, true)]
        [InlineData(3, ArithmeticComparisonOperator.GreaterOrEqual, false)]
        [InlineData(5, ArithmeticComparisonOperator.Equal, true)]
        [InlineData(5, ArithmeticComparisonOperator.NotEqual, false)]
        [InlineData(7, ArithmeticComparisonOperator.Greater, true)]
        [InlineData(7, ArithmeticComparisonOperator.LessOrEqual, false)]
        public void IntegerComparisonWritesItsResultToTheBankAndUndoes(int a, ArithmeticComparisonOperator op, bool expected)
        {
            var bankA = ScriptableObject.CreateInstance<BankInteger>();
            bankA.Set(a);
            var result = ScriptableObject.CreateInstance<BankBool>();
            // The result starts at the opposite of the expected value, so both the write and the
            // undo are visible. For example, 3 with Less compares 3 < 5, writes true over false,
            // and undo puts false back.
            result.SetTo(!expected);
            var comparison = new IntegerComparison { @operator = op, A = bankA, B = new ConstantInteger { Value = 5 }, Destination = result };

            comparison.Operate();
            Assert.Equal(expected, result.Value);
            comparison.UndoOperation();
            Assert.Equal(!expected, result.Value);
        }

        [Theory]
        [InlineData(true, BooleanComparisonOperator.Equal, true)]
        [InlineData(false, BooleanComparisonOperator.NotEqual, true)]
        public void BooleanComparisonComparesBankAndConstant(bool a, BooleanComparisonOperator op, bool expected)
        {
            var bankA = ScriptableObject.CreateInstance<BankBool>();
            bankA.SetTo(a);
            var result = ScriptableObject.CreateInstance<BankBool>();
            result.SetTo(!expected);
            // b is the constant true, so true Equal true and false NotEqual true both give true.
            new BooleanComparison { @operator = op, a = bankA, b = new ConstantBool { Value = true }, destination = result }.Operate();
            Assert.Equal(expected, (bool)result);
        }
    }
}
