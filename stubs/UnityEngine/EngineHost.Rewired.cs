// Host-only members for the Rewired stand-in: action values by name and the last active controller.
using Rewired;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Holds or releases a Rewired button action of player n from the next frame on.</summary>
        public static void SetRewiredButton(string action, bool held, int player = 0) =>
            ReInput.players.GetPlayer(player).Set(ActionName(action), held ? 1f : 0f);

        /// <summary>Sets a Rewired axis action of player n from the next frame on.</summary>
        public static void SetRewiredAxis(string action, float value, int player = 0) =>
            ReInput.players.GetPlayer(player).Set(ActionName(action), value);

        /// <summary>Makes a controller the last active one, as using it would; the game polls it.</summary>
        public static void SetLastActiveController(ControllerType type) =>
            ReInput.ControllerHelper.LastActive = ReInput.ControllerHelper.Of(type);

        /// <summary>Whether a name (any case) is a Rewired action the game has read or the host has set.</summary>
        public static bool IsRewiredAction(string name) => ReInput.KnownActions.Contains(name);

        private static string ActionName(string name) => ReInput.KnownActions.TryGetValue(name, out var known) ? known : name;
    }
}
