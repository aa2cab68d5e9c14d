/*
 * While ShowMouse is in effect, checks the last active controller each frame and switches between
 * the real cursor and the simulated one. Keyboard or mouse runs the cursor-on action and disables
 * the simulated cursor. Any other controller runs the cursor-off action and enables it. HideMouse
 * stops the checks and disables the simulated cursor.
 */
using System.Linq;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
    public class PrologueSimulatedCursor : MonoBehaviour
    {
        [SerializeField] InputSo[] movementActions;
        [SerializeField] ActionComponent toggleCursorOnAction;
        [SerializeField] ActionComponent toggleCursorOffAction;
        private SimulatedMouseCursor simulatedMouseCursor;

        private bool shouldShowMouse;

        private void Awake()
        {
            simulatedMouseCursor = FindFirstObjectByType<SimulatedMouseCursor>();
        }

      
        private void HandleLastInput()
        {
            // With no controller used yet, neither action runs and the current cursor state stays.
            var controller = movementActions.FirstOrDefault().Player.controllers.GetLastActiveController();
            if (controller == null)
            {
                return;
            }
            // The actions run on every frame the flag is set, not only when the device changes.
            if (controller.type == Rewired.ControllerType.Keyboard || controller.type == Rewired.ControllerType.Mouse)
            {
                toggleCursorOnAction.Execute();
                simulatedMouseCursor.DisableMouse();
            }
            else
            {
                toggleCursorOffAction.Execute();
                simulatedMouseCursor.EnableMouse();
            }
        }

        private void Update()
        {
            if (!shouldShowMouse)
            {
                return;
            }
            HandleLastInput();
        }

        public void ShowMouse()
        {
            shouldShowMouse = true;
        }

        public void HideMouse()
        {
            shouldShowMouse = false;
            simulatedMouseCursor.DisableMouse();
        }
    }
}
