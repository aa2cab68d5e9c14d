using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Melvilia.Forgotten.UI
{
    /// <summary>
    /// A slider bound to one setting: Bind shows the data and replaces the previous listener.
    /// </summary>
    public class SliderView : MonoBehaviour
    {
        [SerializeField] private Slider slider;

        private UnityAction<float> listener;

        public Slider GetSlider => slider;

        public void Bind(SliderData data, Action<float> onValueChanged)
        {
            if (listener != null) slider.onValueChanged.RemoveListener(listener);

            slider.minValue = data.MinValue;
            slider.maxValue = data.MaxValue;
            slider.value = data.Value;

            listener = value => onValueChanged(value);
            slider.onValueChanged.AddListener(listener);
        }
    }
}
