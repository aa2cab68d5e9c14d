using System.Collections.Generic;
using EventSystem.Actions;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;
using UnityEngine.Events;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Phase 1's key events, each driven by a GameEventUpdater: Y stretches (a message, the desk lamp
        /// on, and after a second a delayed log line); L undoes the stretch (the lamp goes off, the message is undone).</summary>
        public static void Phase1Actions()
        {
            var lamp = new GameObject("Desk Lamp");
            lamp.SetActive(false);

            var stretching = new GameObject("Stretch");
            var hum = stretching.AddComponent<ActionDelay>();
            EngineHost.SetField(hum, "action", Log("The desk lamp hums."));
            var both = new MultipleAction();
            EngineHost.SetField(both, "actions", new List<IAction> { Print("You stretch and switch on the desk lamp."), Enable(lamp, true) });
            var stretch = KeyEvent(stretching, "Stretch", KeyCode.Y, both, hum);

            var undo = new UndoAction();
            EngineHost.SetField(undo, "undoable", stretch);
            KeyEvent(new GameObject("Lamp Off"), "Lamp off", KeyCode.L, undo);
        }

        private static GameEvent KeyEvent(GameObject host, string name, KeyCode key, params IAction[] actions)
        {
            var gameEvent = new GameEvent { Name = name };
            gameEvent.Conditions.Add(KeyDown(key));
            gameEvent.Actions.AddRange(actions);
            Updater(host, gameEvent);
            return gameEvent;
        }

        private static KeyDownCondition KeyDown(KeyCode key) => With(new KeyDownCondition(), ("key", key));

        /// <summary>A UnityEventAction whose execute event makes the calls, as a scene's persistent calls would.</summary>
        private static UnityEventAction Calls(params UnityAction[] calls)
        {
            var action = new UnityEventAction();
            foreach (var call in calls) action.ExecuteEvent.AddListener(call);
            return action;
        }

        private static LogAction Log(string message) => Text(new LogAction(), message);

        private static PrintMessageAction Print(string message) => Text(new PrintMessageAction(), message);

        private static T Text<T>(T action, string message) where T : ActionBase
        {
            EngineHost.SetField(action, "message", message);
            return action;
        }

        private static SetEnabledAction Enable(GameObject target, bool value)
        {
            var action = new SetEnabledAction();
            EngineHost.SetField(action, "target", target);
            EngineHost.SetField(action, "value", value);
            return action;
        }
    }
}
