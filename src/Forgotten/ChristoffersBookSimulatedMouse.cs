/*
 * Lets a gamepad player pick a letter in the book with the simulated cursor. While the last active
 * controller is a joystick, each frame raycasts from the cursor's screen position and keeps at
 * most one MouseClicker highlighted. A submit press then fires that letter's MouseUpEvent. The
 * submit listener is added on enable and removed after one interaction or on disable.
 */
using System.Linq;
using Rewired;
using UnityEngine;

namespace Forgotten
{
    public class ChristoffersBookSimulatedMouse : MonoBehaviour
    {
        [SerializeField] private InputSo[] movementActions;
        
        SimulatedMouseCursor simulatedMouseCursor;
        
        MouseClicker currentHighlightedPaper;

        void OnEnable()
        {
            simulatedMouseCursor = FindFirstObjectByType<SimulatedMouseCursor>();
            CancelLidHighlight();
            simulatedMouseCursor.OnSubmitButtonPressed.AddListener(InteractPaper);
        }

        private bool IsLastInputGamepad()
        {
            // Only the first movement action's player is checked; an empty array or no active
            // controller counts as not a gamepad.
            var actionGroup = movementActions.FirstOrDefault();
            if (actionGroup == null) return false;
            
            Controller controller = actionGroup.Player.controllers.GetLastActiveController();
            if (controller == null) return false;
            if (controller.type == ControllerType.Joystick)
            {
                return true;
            }

            return false;
        }

        void Update()
        {
            // With any other controller type the current highlight is left as it is.
            if (!IsLastInputGamepad()) return;
            
            CheckMouseOnPaper();
        }
        
        void CheckMouseOnPaper()
        {
            Ray mouseRay = Camera.main.ScreenPointToRay(simulatedMouseCursor.GetMousePosition);
            if (Physics.Raycast(mouseRay, out RaycastHit hit))
            {
                if (hit.collider.CompareTag("ChristoffersBookLetter"))
                {
                    MouseClicker newHighlightedPaper = hit.collider.GetComponent<MouseClicker>();
                    // Highlights are swapped only when the letter changes, so staying on one
                    // letter does not re-request the highlight every frame; an untagged hit or a
                    // miss clears it.
                    if (newHighlightedPaper != currentHighlightedPaper)
                    {
                        CancelLidHighlight();
                        currentHighlightedPaper = newHighlightedPaper;
                        currentHighlightedPaper.RequestHighlightLid();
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
        
        void CancelLidHighlight()
        {
            if (currentHighlightedPaper != null) currentHighlightedPaper.CancelHighlightLid();
            currentHighlightedPaper = null;
        }

        void InteractPaper()
        {
            if (currentHighlightedPaper != null)
            {
                currentHighlightedPaper.MouseUpEvent.Invoke();
                // After the first interaction later submits do nothing until the component is
                // enabled again.
                simulatedMouseCursor.OnSubmitButtonPressed.RemoveListener(InteractPaper);
            }
        }

        void OnDisable()
        {
            CancelLidHighlight();
            simulatedMouseCursor.OnSubmitButtonPressed.RemoveListener(InteractPaper);
        }
    }
}
