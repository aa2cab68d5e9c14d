// Host-only members (Unity has none of these): a player's moves on sliders.
using System;
using System.Linq;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Moves the active, interactable slider of that name to a value (clamped to its range), as dragging its handle does.</summary>
        public static bool Slide(string sliderName, float value)
        {
            var slider = FindInteractable<Slider>(sliderName);
            if (slider == null) return false;
            Engine.Guarded(() => slider.value = value);
            return true;
        }
    }
}
