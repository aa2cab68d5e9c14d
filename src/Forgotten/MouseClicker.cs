/*
 * Highlights its object while the mouse pointer is over it, unless the player last used a gamepad,
 * and raises MouseUpEvent when a click on it is released. The highlight request uses this
 * component as the requester, so the cancel call uses the same key.
 */
using Chinchillada.Foundation;
using Rewired;
using Sirenix.Serialization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    public class MouseClicker : ChinchilladaBehaviour
    {
        [OdinSerialize]
        [FindComponent(SearchStrategy.Self)]
        private IHighlight highlight;

        [SerializeField]
        private InputSo[] movementActions;

        [SerializeField]
        private UnityEvent mouseUpEvent;
        public UnityEvent MouseUpEvent => mouseUpEvent;

        public void OnMouseEnter()
        {
            // With a joystick as the last active controller, hovering changes nothing.
            if (!IsLastInputGamepad())
            {
                RequestHighlightLid();
            }
        }

        public void OnMouseExit()
        {
            if (!IsLastInputGamepad())
            {
                CancelHighlightLid();
            }
        }

        /// <summary>
        /// Fires on release whichever controller was last used.
        /// </summary>
        private void OnMouseUp()
        {
            mouseUpEvent.Invoke();
        }

        private bool IsLastInputGamepad()
        {
            // Reads the Rewired player from the first movement action, so the array needs at least
            // one entry.
            if (movementActions.FirstOrDefault().Player.controllers.GetLastActiveController().type == ControllerType.Joystick)
                return true;
            
            return false;
        }

        public void RequestHighlightLid()
        {
            highlight.RequestHighlight(this);
        }

        public void CancelHighlightLid()
        {
            highlight.CancelHighlightRequest(this);
        }
    }
}
