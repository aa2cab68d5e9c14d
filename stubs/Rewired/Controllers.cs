// Stand-in for Rewired's controllers: ControllerType, Controller, Mouse and ReInput.controllers, with the last active controller the host sets.
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2,
        Custom = 20,
    }

    public class Controller
    {
        internal Controller(ControllerType type) => this.type = type;

        public ControllerType type { get; }
        /// <summary>
        /// Gives the type's enum name, such as "Keyboard" or "Mouse", unlike Rewired, where a
        /// controller's name comes from the device.
        /// </summary>
        public string name => type.ToString();
    }

    /// <summary>The mouse reads the engine's mouse buttons.</summary>
    public sealed class Mouse : Controller
    {
        internal Mouse() : base(ControllerType.Mouse)
        {
        }

        public bool GetButton(int index) => Input.GetMouseButton(index);
    }

    public static partial class ReInput
    {
        public sealed class ControllerHelper
        {
            internal static readonly Controller Keyboard = new Controller(ControllerType.Keyboard);
            internal static readonly Mouse MouseController = new Mouse();
            internal static readonly Controller Joystick = new Controller(ControllerType.Joystick);
            internal static readonly Controller Custom = new Controller(ControllerType.Custom);

            /// <summary>Null until some controller has been used.</summary>
            internal static Controller LastActive;

            internal static Controller Of(ControllerType type) =>
                type == ControllerType.Keyboard ? Keyboard
                : type == ControllerType.Mouse ? MouseController
                : type == ControllerType.Joystick ? Joystick
                : Custom;

            public Mouse Mouse => MouseController;

            public Controller GetLastActiveController() => LastActive;
        }
    }
}
