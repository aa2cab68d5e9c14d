// Stand-in for Odin Serializer (Sirenix.Serialization): the serialized base classes, [OdinSerialize] and the prefab serialization hooks.
using System;
using UnityEngine;

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class OdinSerializeAttribute : Attribute { }

    [Serializable]
    public class SerializationData { }

    public interface ISupportsPrefabSerialization
    {
        SerializationData SerializationData { get; set; }
    }

    public static class UnitySerializationUtility
    {
        /// <summary>
        /// Only makes sure data exists; no members are written or read, unlike Odin, which stores
        /// [OdinSerialize] members in it.
        /// </summary>
        public static void SerializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data) => data ??= new SerializationData();
        public static void DeserializeUnityObject(UnityEngine.Object unityObject, ref SerializationData data) => data ??= new SerializationData();
    }
}

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
        protected virtual void OnBeforeSerialize() { }
        protected virtual void OnAfterDeserialize() { }
    }

    public abstract class SerializedScriptableObject : ScriptableObject
    {
        protected virtual void OnBeforeSerialize() { }
        protected virtual void OnAfterDeserialize() { }
    }
}
