using UnityEngine;

namespace Melvilia.Forgotten
{
    /// <summary>
    /// The input the player is using (keyboard and mouse or a gamepad).
    /// </summary>
    public class InputMode : MonoBehaviour
    {
        public enum Mode
        {
            MouseAndKeyboard,
            Gamepad,
            ControllerMode = Gamepad,
        }

        public Mode ActiveMode { get; private set; }
    }
}
