using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Melvilia.Forgotten.UI
{
    /// <summary>
    /// A toggle bound to one setting: Bind shows the value and replaces the previous listener.
    /// </summary>
    public class ToggleView : MonoBehaviour
    {
        [SerializeField] private Toggle toggle;

        private UnityAction<bool> listener;

        public Toggle GetToggle => toggle;

        public void Bind(bool value, Action<bool> onValueChanged)
        {
            if (listener != null) toggle.onValueChanged.RemoveListener(listener);

            toggle.isOn = value;

            listener = isOn => onValueChanged(isOn);
            toggle.onValueChanged.AddListener(listener);
        }
    }
}
