// Host-only members (Unity has none of these): the kind of build the player is.
namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Whether the player is a development build (Debug.isDebugBuild); true after Reset.</summary>
        public static bool DebugBuild
        {
            get => Debug.isDebugBuild;
            set => Debug.isDebugBuild = value;
        }
    }
}
