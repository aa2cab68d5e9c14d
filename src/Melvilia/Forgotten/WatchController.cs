/*
 * Toggles the hand Animator's lookAtWatch flag each time Left Shift is pressed.
 */
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class WatchController : MonoBehaviour
    {
        public Animator handAnimator;
        private bool hasPressed;

        void Update()
        {
            //Makes action key = "Left Shift"
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                // hasPressed mirrors the value last written, so presses alternate between true and
                // false, starting with true.
                if (!hasPressed)
                {
                    handAnimator.SetBool("lookAtWatch", true);
                    hasPressed = true;
                }
                else
                {
                    handAnimator.SetBool("lookAtWatch", false);
                    hasPressed = false;
                }
            }
        }
    }
}
