/*
 * Lets a gamepad open pill box lids through the simulated mouse cursor. While a joystick was the
 * last device used, each frame casts a ray from the main camera through the simulated cursor
 * position. A collider tagged "PillBoxLid" gets its MouseClicker highlighted, and anything else
 * clears the highlight. A submit press on the simulated cursor fires the highlighted lid's
 * MouseUpEvent.
 */
using System.Linq;
using UnityEngine;

namespace Forgotten
{
    public class PillBoxSimulatedMouse : MonoBehaviour
    {
        [SerializeField] private InputSo[] movementActions;
        private SimulatedMouseCursor simulatedMouseCursor;

        /// <summary>
        /// The lid currently asked to highlight, or null; CancelLidHighlight is the only path that
        /// clears it.
        /// </summary>
        MouseClicker currentHighlightedLid;

        private void Awake()
        {
            simulatedMouseCursor = FindFirstObjectByType<SimulatedMouseCursor>();
            simulatedMouseCursor.OnSubmitButtonPressed.AddListener(InteractWithLid);
        }

        private bool IsLastInputGamepad()
        {
            // The first movement action's player supplies the last active controller; an empty
            // array gives null and so counts as not gamepad.
            var controller = movementActions.FirstOrDefault()?.Player.controllers.GetLastActiveController();

            if (controller == null)
            {
                return false;
            }

            // Only Joystick counts as a gamepad; keyboard, mouse and other controller types return
            // false.
            if (controller.type == Rewired.ControllerType.Joystick)
            {
                return true;
            }

            return false;
        }

        private void Update()
        {
            // With mouse or keyboard input the raycast is skipped and any existing highlight is
            // left unchanged.
            if (!IsLastInputGamepad())
            {
                return;
            }

            CheckMouseOnPillBoxLid();
        }

        private void CheckMouseOnPillBoxLid()
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(simulatedMouseCursor.GetMousePosition), out var hitInfo,
                    Mathf.Infinity))
            {
                if (hitInfo.collider.CompareTag("PillBoxLid"))
                {
                    var foundLid = hitInfo.collider.GetComponent<MouseClicker>();

                    // Switching only on a new lid keeps the highlight from being requested again
                    // every frame while the cursor rests on one lid.
                    if (foundLid != currentHighlightedLid)
                    {
                        CancelLidHighlight();
                        currentHighlightedLid = foundLid;
                        currentHighlightedLid.RequestHighlightLid();
                    }
                }
                else
                {
                    CancelLidHighlight();
                }
            }
            else
            {
                CancelLidHighlight();
            }
        }

        private void CancelLidHighlight()
        {
            if (currentHighlightedLid != null)
            {
                currentHighlightedLid.CancelHighlightLid();
            }

            currentHighlightedLid = null;
        }

        private void InteractWithLid()
        {
            if (currentHighlightedLid != null)
            {
                currentHighlightedLid.MouseUpEvent.Invoke();
                // After the first lid interaction the listener is removed, and only Awake adds it,
                // so later submit presses no longer reach this component.
                simulatedMouseCursor.OnSubmitButtonPressed.RemoveListener(InteractWithLid);
            }
        }
    }
}
