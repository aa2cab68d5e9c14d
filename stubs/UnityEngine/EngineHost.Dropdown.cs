// Host-only members (Unity has none of these): picking an option from a dropdown's opened list, as a player does.
using System;
using System.Linq;
using TMPro;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Picks an option (its text, any case, or its index) on the active, interactable TMP_Dropdown of that name, raising onValueChanged.</summary>
        public static bool Pick(string dropdownName, string option)
        {
            var dropdown = FindInteractable<TMP_Dropdown>(dropdownName);
            if (dropdown == null) return false;
            var index = dropdown.options.FindIndex(o => string.Equals(o.text, option, StringComparison.OrdinalIgnoreCase));
            if (index < 0 && !(int.TryParse(option, out index) && index >= 0 && index < dropdown.options.Count)) return false;
            Engine.Guarded(() => dropdown.value = index);
            return true;
        }
    }
}
