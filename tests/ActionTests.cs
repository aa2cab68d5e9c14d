/*
 * Exercises the event system's conditions and actions: each test builds GameObjects and
 * components, hands field names and values to With, then drives them with EngineHost clicks, key
 * presses and Run calls given in seconds. Conditions are checked around Setup, ResetCondition and
 * Teardown, and actions around Execute and Undo, including Undo while a tween or delay is still
 * under way. Assertions read active flags, layers, positions, scales, material alpha, the Logs
 * list and lists that event listeners append to, so the order in which listeners fire is checked
 * too.
 */
using System.Collections.Generic;
using EventSystem.Actions;
using Forgotten;
using Forgotten.EventSystem;
using Melvilia.Forgotten;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Example.Scenes;

namespace Tests
{
    public class ActionTests : GameTest
    {
        /// <summary>
        /// Puts a new T on a new GameObject of that name and passes it through With, so the
        /// component itself comes back and can be executed on the spot, as the over-time tests do.
        /// </summary>
        private static T Component<T>(string name, params (string field, object value)[] fields) where T : Component =>
            With(new GameObject(name).AddComponent<T>(), fields);

        /// <summary>
        /// The material starts white with the given alpha, which Alpha later reads to see how far a
        /// fade has gone.
        /// </summary>
        private static GameObject Faded(string name, float alpha)
        {
            var go = new GameObject(name);
            var material = new Material(Shader.Find("Standard")) { color = new Color(1, 1, 1, alpha) };
            go.AddComponent<MeshRenderer>().sharedMaterial = material;
            return go;
        }

        private static float Alpha(GameObject go) => go.GetComponent<Renderer>().material.color.a;

        /// <summary>
        /// A straight-line curve from (0, 0) to (1, 1), wrapped as an ICurve for the speedCurve
        /// fields below.
        /// </summary>
        private static ICurve Linear() => With(new AnimationCurveAdapter(), ("curve", AnimationCurve.Linear(0, 0, 1, 1)));

        [Fact]
        public void Phase1StretchTurnsTheLampOnHumsAfterASecondAndUndoesWithL()
        {
            EngineHost.LoadScene("Phase 1");
            var lamp = Find<Transform>("Desk Lamp").gameObject;

            // Checked before any time runs: the lamp and the stretch log must appear at once while
            // the hum must not; Run(1.1f) then passes one second with 0.1 s to spare.
            Press(KeyCode.Y);
            Assert.True(lamp.activeSelf);
            Assert.Contains("You stretch and switch on the desk lamp.", Logs);
            Assert.DoesNotContain("The desk lamp hums.", Logs);
            EngineHost.Run(1.1f);
            Assert.Contains("The desk lamp hums.", Logs);

            Press(KeyCode.L);
            Assert.False(lamp.activeSelf);
        }

        [Fact]
        public void CompositeConditionsLatchANestedEventConditionUntilResetAndTeardown()
        {
            var button = Component<Button>("Door Button");
            var clicked = With(new ButtonPressedCondition(), ("button", button));
            var and = With(new AndCondition(), ("conditions", new List<ICondition> { clicked, With(new ConstantCondition(), ("value", true)) }));
            var wrapper = Component<GameEventComponent>("Bell");
            var rang = With(new EventTriggeredCondition(), ("event", wrapper));
            var or = With(new OrCondition(), ("conditions", new List<ICondition> { rang }));
            var inverted = With(new InvertedCondition(), ("condition", or));
            var gameEvent = new GameEvent { Name = "Door" };
            gameEvent.Conditions.AddRange(new ICondition[] { and, inverted });

            // Setup comes before the click and the bell's TryExecute, and Teardown before the
            // second pair, so the expected results show which events are meant to count.
            gameEvent.Setup();
            EngineHost.Click("Door Button");
            wrapper.TryExecute();
            // The and holds because the latched click meets the constant true; inverted is false
            // because its or sees the ring.
            Assert.True(and.IsSatisfied());
            Assert.False(inverted.IsSatisfied());

            // Resetting only the two top-level conditions is expected to clear the nested latches
            // too: and false means clicked is unset, inverted true means rang is unset.
            and.ResetCondition();
            inverted.ResetCondition();
            Assert.False(and.IsSatisfied());
            Assert.True(inverted.IsSatisfied());

            // Teardown is called only on the top two, yet the later click and ring are expected to
            // change nothing, so it has to reach the nested conditions as well.
            foreach (var condition in gameEvent.Conditions) condition.Teardown();
            EngineHost.Click("Door Button");
            wrapper.TryExecute();
            Assert.False(and.IsSatisfied());
            Assert.True(inverted.IsSatisfied());
        }

        [Fact]
        public void WrapperActionsSetUpTheirConditionsAndRunOnTheirResult()
        {
            var button = Component<Button>("Switch");
            var ran = new List<bool>();
            var onResult = new BoolEvent();
            onResult.AddListener(ran.Add);
            // onResult gets the condition's result on each Execute; ran records false for the run
            // before the click and true for the one after.
            var boolEvent = With(new BoolEventAction(), ("condition", With(new ButtonPressedCondition(), ("button", button))), ("event", onResult));
            var lamp = new GameObject("Lamp");
            lamp.SetActive(false);
            var conditional = With(new ConditionalAction(),
                ("condition", With(new ButtonPressedCondition(), ("button", button))),
                ("action", With(new SetEnabledAction(), ("target", lamp), ("value", true))));
            var multiple = With(new MultipleAction(), ("actions", new List<IAction> { boolEvent, conditional }));

            // This is the only Setup call, so both inner ButtonPressedConditions are expected to
            // see the click through MultipleAction.
            multiple.Setup();
            multiple.Execute();
            Assert.False(lamp.activeSelf);
            EngineHost.Click("Switch");
            multiple.Execute();
            Assert.True(lamp.activeSelf);
            Assert.Equal(new[] { false, true }, ran);
        }

        [Fact]
        public void BranchSetsUpItsConditionTakesTheTrueBranchAfterAClickAndTearsItDown()
        {
            var clicked = With(new ButtonPressedCondition(), ("button", Component<Button>("Switch")));
            var lamp = new GameObject("Lamp");
            var branch = With(new BranchAction(), ("condition", clicked),
                ("actionOnTrue", With(new SetEnabledAction(), ("target", lamp), ("value", true))),
                ("actionOnFalse", With(new SetEnabledAction(), ("target", lamp), ("value", false))));

            branch.Setup();
            EngineHost.Click("Switch");
            branch.Execute();
            Assert.True(lamp.activeSelf);

            // After Teardown and a reset the click below goes unnoticed, so Execute is expected to
            // take actionOnFalse and switch the lamp off.
            branch.Teardown();
            clicked.ResetCondition();
            EngineHost.Click("Switch");
            branch.Execute();
            Assert.False(lamp.activeSelf);
        }

        [Fact]
        public void EnableActionsSetAndRestoreObjectsAndComponents()
        {
            var door = new GameObject("Door");
            var renderer = door.AddComponent<MeshRenderer>();
            var collider = door.AddComponent<BoxCollider>();
            var setEnabled = With(new SetEnabledAction(), ("target", door), ("value", false));
            var actions = new IAction[]
            {
                With(new SetComponentEnabledAction(), ("component", renderer), ("state", false)),
                With(new SetComponentEnabledAction(), ("component", collider), ("state", false)),
                setEnabled,
            };

            foreach (var action in actions) action.Execute();
            Assert.False(door.activeSelf);
            Assert.False(renderer.enabled);
            Assert.False(collider.enabled);

            // Undo runs in the same order as Execute, and each action is expected to put back only
            // the state its own target had before.
            foreach (var action in actions) action.Undo();
            Assert.True(door.activeSelf);
            Assert.True(renderer.enabled);
            Assert.True(collider.enabled);
        }

        [Fact]
        public void SetVisibleMovesTheTreeToTheInvisibleLayerAndBack()
        {
            EngineHost.SetLayerName(9, "Invisible");
            var vase = new GameObject("Vase");
            var shard = new GameObject("Shard");
            shard.transform.SetParent(vase.transform);
            // The mask 1 << 3 is 8 and names layer 3; layer 9 was given the name Invisible just
            // above.
            var hide = With(new SetVisibleAction(), ("target", vase), ("makeVisible", false), ("visibleLayer", (LayerMask)(1 << 3)));

            // Only the child is checked after Execute, showing the whole tree moved to layer 9;
            // Undo is expected to give both objects layer 3 from visibleLayer.
            hide.Execute();
            Assert.Equal(9, shard.layer);
            hide.Undo();
            Assert.Equal(3, vase.layer);
            Assert.Equal(3, shard.layer);
        }

        [Fact]
        public void SetParentAndTeleportAreUndoneEvenMidTween()
        {
            var shelf = new GameObject("Shelf").transform;
            shelf.position = new Vector3(5, 0, 0);
            var book = new GameObject("Book").transform;
            var parent = With(new SetParentAction(), ("target", book), ("newParent", shelf), ("keepPosition", true));
            parent.Execute();
            Assert.Same(shelf, book.parent);
            // Undo is expected to take the book off the shelf again, leaving it with no parent.
            parent.Undo();
            Assert.Null(book.parent);

            var destination = new GameObject("Desk").transform;
            destination.position = new Vector3(0, 0, 10);
            var teleport = With(new TeleportAction(), ("object", book), ("destination", destination), ("lerp", true), ("time", 1f));
            teleport.Execute();
            // Half of the 1 s move has run, so z must lie strictly inside start 0 and goal 10,
            // here 0.1 to 9.9; Undo then gets a full second to bring the book back to the origin.
            EngineHost.Run(0.5f);
            Assert.InRange(book.position.z, 0.1f, 9.9f);
            teleport.Undo();
            EngineHost.Run(1f);
            Assert.Equal(Vector3.zero, book.position);
        }

        [Fact]
        public void OverTimeActionsReachEveryObjectAndFireTheirFinishedEvent()
        {
            var stars = new List<GameObject> { Faded("Star 1", 1), Faded("Star 2", 1), Faded("Star 3", 1) };
            stars.ForEach(star => star.SetActive(false));
            var finished = new List<string>();
            var enableEvent = new UnityEvent();
            enableEvent.AddListener(() => finished.Add("enabled"));
            // Stars start inactive; after 0.2 s of the 0.5 s spread at least one must still be
            // off, and after 0.7 s in all every one must be on.
            Component<SetEnabledOverTimeAction>("Sky", ("setEnabled", true), ("totalDuration", 0.5f), ("speedCurve", Linear()),
                ("gameObjects", stars), ("finishedEvent", enableEvent)).Execute();
            EngineHost.Run(0.2f);
            Assert.Contains(stars, star => !star.activeSelf);
            EngineHost.Run(0.5f);
            Assert.All(stars, star => Assert.True(star.activeSelf));

            var fadeEvent = new UnityEvent();
            fadeEvent.AddListener(() => finished.Add("faded"));
            // Fading out with 0.2 s per star inside 0.5 s, one second is enough for every star to
            // reach alpha 0 and be switched off.
            Component<FadeOverTimeAction>("Fade Sky", ("fadeIn", false), ("totalDuration", 0.5f), ("fadeDuration", 0.2f),
                ("speedCurve", Linear()), ("objects", stars), ("finishedEvent", fadeEvent)).Execute();
            EngineHost.Run(1f);
            Assert.All(stars, star => Assert.False(star.activeSelf));
            Assert.All(stars, star => Assert.Equal(0f, Alpha(star)));
            // finished shows each action fired its own finishedEvent once, in the order the
            // actions ran.
            Assert.Equal(new[] { "enabled", "faded" }, finished);
        }

        [Fact]
        public void FadeOutIsUndoneByFadingTheTargetBackIn()
        {
            var ghost = Faded("Ghost", 1);
            var fade = Component<FadeAction>("Fade", ("target", ghost), ("fadeDuration", 0.5f), ("fadeIn", false));

            fade.Execute();
            // 0.6 s covers the 0.5 s fade with 0.1 s to spare, both for the fade out and for the
            // fade back in that Undo starts.
            EngineHost.Run(0.6f);
            Assert.False(ghost.activeSelf);
            fade.Undo();
            EngineHost.Run(0.6f);
            Assert.True(ghost.activeSelf);
            Assert.Equal(1f, Alpha(ghost));
        }

        [Fact]
        public void ChangeScaleUndoReturnsToTheScaleItHad()
        {
            var plant = new GameObject("Plant").transform;
            plant.localScale = Vector3.one * 3;
            var grow = Component<ChangeScaleAction>("Grow", ("target", plant), ("multiplier", 2f), ("changeSizeParams", new TweenParams { duration = 0.2f }));

            grow.Execute();
            EngineHost.Run(0.3f);
            // Starting from 3 with multiplier 2, the expected scale is 2 on each axis, not 6; Undo
            // is then expected to tween back to the 3 the plant had.
            Assert.Equal(Vector3.one * 2, plant.localScale);
            grow.Undo();
            EngineHost.Run(0.3f);
            Assert.Equal(Vector3.one * 3, plant.localScale);
        }

        [Fact]
        public void ActionDelayExecutesAfterItsDelayAndNotAfterAnUndo()
        {
            var light = new GameObject("Light");
            light.SetActive(false);
            var delay = Component<ActionDelay>("Delay", ("delay", 1f), ("action", With(new SetEnabledAction(), ("target", light), ("value", true))));

            delay.Execute();
            // 0.9 s is short of the 1 s delay and 1.1 s in total is past it; Undo then switches
            // the light straight back off.
            EngineHost.Run(0.9f);
            Assert.False(light.activeSelf);
            EngineHost.Run(0.2f);
            Assert.True(light.activeSelf);
            delay.Undo();
            Assert.False(light.activeSelf);

            // Undo right after Execute is expected to drop the pending run, so 1.5 s later, well
            // past the delay, the light is still off.
            delay.Execute();
            delay.Undo();
            EngineHost.Run(1.5f);
            Assert.False(light.activeSelf);
        }
    }
}
