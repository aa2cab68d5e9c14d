// Stand-in for FMOD's Studio API (FMOD, FMOD.Studio): event instances and global parameters that keep their state; no sound: each start, stop and pause prints a `[sound]` line.
using System.Collections.Generic;
using FMODUnity;

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_EVENT_NOTFOUND = 74,
        ERR_INVALID_HANDLE = 30,
    }

    public struct VECTOR
    {
        public float x, y, z;
    }

    public struct ATTRIBUTES_3D
    {
        public VECTOR position;
        public VECTOR forward;
        public VECTOR up;
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE,
    }

    public enum PLAYBACK_STATE
    {
        PLAYING,
        SUSTAINING,
        STOPPED,
        STARTING,
        STOPPING,
    }

    /// <summary>A handle: copies share one instance's state, as FMOD's handles do.</summary>
    public struct EventInstance
    {
        internal sealed class State
        {
            public string Path;
            public PLAYBACK_STATE Playback = PLAYBACK_STATE.STOPPED;
            public bool Paused, Released;
            public ATTRIBUTES_3D Attributes;
            public readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();
        }

        private readonly State state;

        internal EventInstance(string path) => state = new State { Path = path };

        public bool isValid() => state != null && !(state.Released && state.Playback == PLAYBACK_STATE.STOPPED);

        public RESULT start()
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            // The state stays PLAYING until stop is called; in FMOD, an event without loops or
            // sustain points stops by itself when it ends.
            state.Playback = PLAYBACK_STATE.PLAYING;
            RuntimeManager.Started.Add(state.Path);
            global::System.Console.WriteLine("[sound] " + state.Path);
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            if (state.Playback == PLAYBACK_STATE.PLAYING) global::System.Console.WriteLine("[sound] stopped " + state.Path);
            // The mode is ignored and the state turns STOPPED at once; with ALLOWFADEOUT, FMOD can
            // pass through STOPPING while the event fades.
            state.Playback = PLAYBACK_STATE.STOPPED;
            return RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE playbackState)
        {
            playbackState = isValid() ? state.Playback : PLAYBACK_STATE.STOPPED;
            return isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }

        public RESULT setPaused(bool paused)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            state.Paused = paused;
            global::System.Console.WriteLine($"[sound] {(paused ? "paused" : "resumed")} {state.Path}");
            return RESULT.OK;
        }

        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            state.Parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT set3DAttributes(ATTRIBUTES_3D attributes)
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            state.Attributes = attributes;
            return RESULT.OK;
        }

        /// <summary>A released instance that still plays stays valid until it stops, as in FMOD.</summary>
        public RESULT release()
        {
            if (!isValid()) return RESULT.ERR_INVALID_HANDLE;
            state.Released = true;
            return RESULT.OK;
        }
    }

    /// <summary>The Studio system: global parameters.</summary>
    public struct System
    {
        internal static readonly Dictionary<string, float> Parameters = new Dictionary<string, float>();

        public RESULT setParameterByName(string name, float value, bool ignoreseekspeed = false)
        {
            // Any name is accepted here; FMOD returns an error for a parameter its project does
            // not define.
            Parameters[name] = value;
            return RESULT.OK;
        }

        public RESULT getParameterByName(string name, out float value) =>
            Parameters.TryGetValue(name, out value) ? RESULT.OK : RESULT.ERR_EVENT_NOTFOUND;
    }
}
