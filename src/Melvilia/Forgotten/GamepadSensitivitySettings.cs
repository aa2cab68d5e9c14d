/*
 * Shows the joystick sensitivity on a slider, using the range from the settings asset, and binds
 * the slider so that changes are written back to the asset.
 */
using Melvilia.Forgotten.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class GamepadSensitivitySettings : MonoBehaviour
    {
        [SerializeField] private PlayerSettingsSo settings;
        [SerializeField] private SliderView gamepadSensitivityView;
    
        private void OnEnable()
        {
            ApplySettingsToSlider(gamepadSensitivityView.GetSlider, settings.JoystickSensitivity, settings.minJoystickSensitivity, settings.maxJoystickSensitivity);
        
            gamepadSensitivityView.Bind(settings.JoystickSensitivityData, value => { settings.JoystickSensitivity = value; });
        }

        /// <summary>
        /// Min and max are set before value because a slider clamps its value to its range; in the
        /// other order, a value outside the old range would be cut.
        /// </summary>
        private void ApplySettingsToSlider(Slider slider, float value, float min, float max)
        {
            slider.minValue = min;
            slider.maxValue = max;
            slider.value = value;
        }
    }
}
