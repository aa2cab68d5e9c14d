using System.Collections.Generic;
using EventSystem.Actions;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;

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
            var condition = new KeyDownCondition();
            EngineHost.SetField(condition, "key", key);
            var gameEvent = new GameEvent { Name = name };
            gameEvent.Conditions.Add(condition);
            gameEvent.Actions.AddRange(actions);
            Updater(host, gameEvent);
            return gameEvent;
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
