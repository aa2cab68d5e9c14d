using System.Collections.Generic;
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.EventSystem;
using Melvilia.Forgotten.EventSystem;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Phase 1's story events: flags named "Phase 1_…" in a FlagBank, read and set by the events of an
        /// EventManager. "Open the door" also waits for "DoorUnlocked", which nothing in the scene sets.</summary>
        public static EventManager Phase1Events()
        {
            var bank = new GameObject("Flag Bank").AddComponent<FlagBank>();
            bank.Flags = new List<SharedBool>();
            SharedBool Flag(string name)
            {
                var flag = ScriptableObject.CreateInstance<SharedBool>();
                flag.name = "Phase 1_" + name;
                bank.Flags.Add(flag);
                return flag;
            }
            var awake = Flag("Awake");
            var lightOn = Flag("LightOn");
            var unlocked = Flag("DoorUnlocked");
            var doorOpen = Flag("DoorOpen");
            var left = Flag("LeftTheRoom");

            var manager = new GameObject("Event Manager").AddComponent<EventManager>();
            manager.VerboseMode = true;
            var morning = new EventGroup { Name = "Morning" };
            morning.Events.Add(Event("Turn on the light", SetFlag(lightOn), awake));
            morning.Events.Add(Event("Open the door", SetFlag(doorOpen), lightOn, unlocked));
            EngineHost.SetField(manager, "events", new List<IGameEvent>
            {
                Event("Wake up", SetFlag(awake)),
                morning,
                Event("Leave the room", SetFlag(left), doorOpen),
            });
            return manager;
        }

        /// <summary>Phase 1's world events, in an EventManager of their own: key 6 knocks again each time (a repeatable
        /// event); the "Alarm Bell" child rings once the debug panel's "Alarm" timer has run out.</summary>
        private static void WorldEvents()
        {
            var knocking = new RepeatableGameEvent { Name = "Knocking" };
            knocking.Conditions.Add(KeyDown(KeyCode.Alpha6));
            knocking.Events.Add(Event("Knock on the wall", Log("Knock, knock.")));
            var ring = new GameEvent { Name = "Alarm bell" };
            ring.Conditions.Add(With(new TimerCondition(), ("timersManager", Object.FindObjectOfType<TimersManager>()), ("name", "Alarm"),
                ("state", Timer.State.finished)));
            var manager = new GameObject("World Events").AddComponent<EventManager>();
            var bell = Child(manager.gameObject, "Alarm Bell").AddComponent<GameEventComponent>();
            bell.gameEvent = ring;
            With(bell, ("executeEvent", Said("[events] the alarm bell rings")));
            manager.VerboseMode = true;
            EngineHost.SetField(manager, "events", new List<IGameEvent> { knocking, bell });
        }

        public static GameEvent Event(string name, IAction action, params SharedBool[] conditions)
        {
            var gameEvent = new GameEvent { Name = name };
            foreach (var flag in conditions)
                gameEvent.Conditions.Add(new FlagSetCondition { flag = flag });
            gameEvent.Actions.Add(action);
            return gameEvent;
        }

        /// <summary>A GameEventUpdater on the host, checking the event each frame.</summary>
        private static void Updater(GameObject host, IGameEvent gameEvent) =>
            EngineHost.SetField(host.AddComponent<GameEventUpdater>(), "gameEvent", gameEvent);

        public static SetFlag SetFlag(SharedBool flag, bool value = true)
        {
            var action = new SetFlag();
            EngineHost.SetField(action, "flag", flag);
            EngineHost.SetField(action, "value", value);
            return action;
        }
    }
}
