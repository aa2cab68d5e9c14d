using System;
using Rewired;
using UnityEngine;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// Follows the last active controller: a gamepad selects Gamepad, anything else mouse and
    /// keyboard, and a change is announced once.
    /// </summary>
    public class InputMode : MonoBehaviour
    {
        public enum Mode
        {
            MouseAndKeyboard,
            Gamepad,
            KeyboardMouse = MouseAndKeyboard,
            ControllerMode = Gamepad,
        }

        public Mode ActiveMode { get; private set; }

        public event Action<Mode> OnInputChanged;

        private void Awake() => ActiveMode = ReadMode();

        private void Update()
        {
            var mode = ReadMode();
            if (mode == ActiveMode) return;

            ActiveMode = mode;
            OnInputChanged?.Invoke(mode);
        }

        private static Mode ReadMode()
        {
            var controller = ReInput.controllers.GetLastActiveController();
            return controller != null && controller.type == ControllerType.Joystick ? Mode.Gamepad : Mode.MouseAndKeyboard;
        }
    }
}
