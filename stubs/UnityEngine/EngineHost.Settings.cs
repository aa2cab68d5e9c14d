// Host-only members (Unity has none of these): loading an asset file's ScriptableObject, and a player's picks on dropdowns and sliders.
using System;
using System.Linq;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Makes an asset as loading its file does: the serialized fields (name, value) are set before Awake and OnEnable.</summary>
        public static T LoadAsset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            foreach (var (field, value) in fields) SetField(asset, field, value);
            Engine.CallMessage(asset, "Awake", Array.Empty<object>());
            Engine.CallMessage(asset, "OnEnable", Array.Empty<object>());
            return asset;
        }

        /// <summary>Moves the active, interactable slider of that name to a value (clamped to its range), as dragging its handle does.</summary>
        public static bool Slide(string sliderName, float value)
        {
            var slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == sliderName && s.IsInteractable());
            if (slider == null) return false;
            slider.value = value;
            return true;
        }
    }
}
