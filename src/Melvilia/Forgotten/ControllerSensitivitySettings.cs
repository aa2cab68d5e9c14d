/*
 * Keeps the joystick sensitivity slider in step with the player settings asset. On each enable the
 * slider is bound to the stored sensitivity data, and every change is written back.
 */
using Melvilia.Forgotten.UI;
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class ControllerSensitivitySettings : MonoBehaviour
    {
        [SerializeField] private PlayerSettingsSo settings;
        [SerializeField] private SliderView joyStickSensitivityView;

        // Assigns listeners to the corresponding elements in the UI.
        private void OnEnable()
        {
            joyStickSensitivityView.Bind(settings.JoystickSensitivityData, (value) =>
            {
                settings.JoystickSensitivity = value;
            });
        }
    }
}
