// Host-only members for assets: a ScriptableObject made with its serialized fields set before Awake and OnEnable, as Unity loads an asset file.
using System;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Makes an asset as Unity loads one: its serialized fields (by name, as SetField) are set before Awake and OnEnable run.</summary>
        public static T CreateAsset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            foreach (var (field, value) in fields) SetField(asset, field, value);
            Engine.CallMessage(asset, "Awake", Array.Empty<object>());
            Engine.CallMessage(asset, "OnEnable", Array.Empty<object>());
            return asset;
        }
    }
}
