/*
 * Copies the stored player settings into the menu's sliders and toggles when the menu starts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten {
    public class MainMenuSettingsInitializer : MonoBehaviour {

        [SerializeField] private PlayerSettingsSo settings;
        [SerializeField] private Slider mouseSensitivity;
        [SerializeField] private Slider controllerSensitivity;
        [SerializeField] private Toggle invertYaxis;
        [SerializeField] private Toggle vsync;

        private void Start() {
            // Each slider's range is set before its value, because a Slider clamps value to its
            // current min and max.
            mouseSensitivity.minValue = settings.minMouseSensitivity;
            mouseSensitivity.maxValue = settings.maxMouseSensitivity;
            mouseSensitivity.value = settings.MouseSensitivity;
            controllerSensitivity.minValue = settings.minJoystickSensitivity;
            controllerSensitivity.maxValue = settings.maxJoystickSensitivity;
            controllerSensitivity.value = settings.JoystickSensitivity;
            invertYaxis.isOn = settings.InvertYAxis;
            // Vsync is stored as an int, and the toggle is on only when the stored value is
            // exactly 1.
            vsync.isOn = settings.VsyncProperty == 1;
        }

    }
}
