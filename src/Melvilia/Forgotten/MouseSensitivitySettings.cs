/*
 * Shows the mouse sensitivity on a slider, using the range from the settings asset, and binds the
 * slider so that changes are written back to the asset.
 */
using Melvilia.Forgotten.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class MouseSensitivitySettings : MonoBehaviour
    {
        [SerializeField] private PlayerSettingsSo settings;
        [SerializeField] private SliderView mouseSensitivityView;
    
        private void OnEnable()
        {
            ApplySettingsToSlider(mouseSensitivityView.GetSlider, settings.MouseSensitivity, settings.minMouseSensitivity, settings.maxMouseSensitivity);
        
            mouseSensitivityView.Bind(settings.MouseSensitivityData, value => { settings.MouseSensitivity = value; });
        }

        /// <summary>
        /// Min and max are set before value, since the slider clamps its value to its current
        /// range.
        /// </summary>
        private void ApplySettingsToSlider(Slider slider, float value, float min, float max)
        {
            slider.minValue = min;
            slider.maxValue = max;
            slider.value = value;
        }
    }
}
