// Stand-in for Rewired's ReInput and Player: action values the host sets by name, read per frame with down/up edges.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public static partial class ReInput
    {
        private static readonly Dictionary<int, Player> playersById = new Dictionary<int, Player>();
        internal static readonly HashSet<string> KnownActions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        static ReInput()
        {
            Engine.FrameBegin += () =>
            {
                foreach (var player in playersById.Values) player.BeginFrame();
            };
            Engine.Resetting += () =>
            {
                playersById.Clear();
                KnownActions.Clear();
                ControllerHelper.LastActive = null;
            };
        }

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();

        public sealed class PlayerHelper
        {
            public Player GetPlayer(int playerId)
            {
                if (!playersById.TryGetValue(playerId, out var player))
                    playersById[playerId] = player = new Player(playerId);
                return player;
            }
        }
    }

    public struct InputActionSourceData
    {
        public ControllerType controllerType { get; internal set; }
        public string elementIdentifierName { get; internal set; }
    }

    public sealed class ActionElementMap
    {
        public string elementIdentifierName { get; internal set; }
    }

    public sealed class Player
    {
        private readonly Dictionary<string, (float value, ControllerType source)> set = new Dictionary<string, (float, ControllerType)>();
        private Dictionary<string, (float value, ControllerType source)> current = new Dictionary<string, (float, ControllerType)>();
        private Dictionary<string, (float value, ControllerType source)> previous = new Dictionary<string, (float, ControllerType)>();

        internal Player(int id)
        {
            this.id = id;
            controllers = new ControllerHelper();
        }

        public int id { get; }
        public ControllerHelper controllers { get; }

        /// <summary>Takes effect at the next frame's start; a non-zero value comes from the last active controller.</summary>
        internal void Set(string action, float value)
        {
            ReInput.KnownActions.Add(action);
            if (value == 0f)
            {
                set.Remove(action);
                return;
            }
            ReInput.ControllerHelper.LastActive ??= ReInput.ControllerHelper.Keyboard;
            set[action] = (value, ReInput.ControllerHelper.LastActive.type);
        }

        internal void BeginFrame()
        {
            previous = current;
            current = new Dictionary<string, (float, ControllerType)>(set);
        }

        private static float Value(Dictionary<string, (float value, ControllerType source)> values, string action)
        {
            ReInput.KnownActions.Add(action);
            return values.TryGetValue(action, out var v) ? v.value : 0f;
        }

        /// <summary>
        /// GetAxis and GetAxisRaw return the same stored value here, unlike Rewired, where GetAxis
        /// applies the action's input behavior (sensitivity, dead zone and the like) and GetAxisRaw
        /// does not.
        /// </summary>
        public float GetAxis(string actionName) => Value(current, actionName);
        public float GetAxisRaw(string actionName) => Value(current, actionName);
        public bool GetButton(string actionName) => Value(current, actionName) != 0f;
        public bool GetButtonDown(string actionName) => Value(current, actionName) != 0f && Value(previous, actionName) == 0f;
        public bool GetButtonUp(string actionName) => Value(current, actionName) == 0f && Value(previous, actionName) != 0f;

        /// <summary>No controller maps are loaded, so a source has no element name.</summary>
        public IList<InputActionSourceData> GetCurrentInputSources(string actionName) =>
            current.TryGetValue(actionName, out var v)
                ? new List<InputActionSourceData> { new InputActionSourceData { controllerType = v.source, elementIdentifierName = "" } }
                : new List<InputActionSourceData>();

        public sealed class ControllerHelper
        {
            internal ControllerHelper() => maps = new MapHelper();

            public MapHelper maps { get; }

            public Controller GetLastActiveController() => ReInput.ControllerHelper.LastActive;

            /// <summary>No controller maps are loaded (the Input Manager's data is not here).</summary>
            public sealed class MapHelper
            {
                public IEnumerable<ActionElementMap> ButtonMapsWithAction(string actionName) => Enumerable.Empty<ActionElementMap>();
            }
        }
    }
}
