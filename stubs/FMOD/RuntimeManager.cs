// Stand-in for FMOD for Unity (FMODUnity): RuntimeManager, RuntimeUtils and [EventRef]; instances keep their state, no sound plays.
using System;
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : PropertyAttribute
    {
    }

    public static class RuntimeManager
    {
        /// <summary>Paths of the events started, in order, for the host.</summary>
        internal static readonly List<string> Started = new List<string>();

        static RuntimeManager() => Engine.Resetting += () =>
        {
            Started.Clear();
            FMOD.Studio.System.Parameters.Clear();
        };

        public static FMOD.Studio.System StudioSystem => default;

        /// <summary>No banks are loaded, so every path names an event.</summary>
        public static EventInstance CreateInstance(string path) => new EventInstance(path);

        /// <summary>Places the instance at the transform once (nothing is heard, so it does not follow); the rigidbody is any Component here.</summary>
        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Component rigidBody) =>
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(transform));
    }

    public static class RuntimeUtils
    {
        public static FMOD.ATTRIBUTES_3D To3DAttributes(Transform transform) => new FMOD.ATTRIBUTES_3D
        {
            position = ToFMODVector(transform.position),
            forward = ToFMODVector(transform.forward),
            up = ToFMODVector(transform.up),
        };

        public static FMOD.VECTOR ToFMODVector(Vector3 vec) => new FMOD.VECTOR { x = vec.x, y = vec.y, z = vec.z };
    }
}
