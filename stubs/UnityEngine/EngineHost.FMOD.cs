// Host-only members for the FMOD stand-in: which events the game started.
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Paths of the FMOD events the game started since the last Reset, in order.</summary>
        public static IReadOnlyList<string> FmodStartedEvents => FMODUnity.RuntimeManager.Started;
    }
}
