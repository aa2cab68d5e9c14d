/*
 * Stands in for the mouse on a gamepad: EnableMouse claims the three inputs through Push, centres
 * the cursor and shows it; Update moves and clamps it and reports submit presses; DisableMouse
 * pops the inputs and hides it. isEnabled keeps each Push matched by one Pop, including when the
 * component is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten
{
    /// <summary>
    /// A cursor on screen moved by the gamepad's look axes while enabled; its submit button raises
    /// OnSubmitButtonPressed. The look and submit inputs are claimed while it is enabled.
    /// </summary>
    public class SimulatedMouseCursor : MonoBehaviour
    {
        [SerializeField] private InputSo horizontalAction;
        [SerializeField] private InputSo verticalAction;
        [SerializeField] private InputSo submitAction;
        [SerializeField] private RectTransform cursorImage;
        [SerializeField] private float speed = 1000f;

        public UnityEvent OnSubmitButtonPressed = new UnityEvent();

        private Vector2 position;
        private bool isEnabled;

        /// <summary>
        /// A Vector3 with z set to 0, in screen pixels.
        /// </summary>
        public Vector3 GetMousePosition => position;

        public void EnableMouse()
        {
            if (isEnabled) return;
            isEnabled = true;
            position = new Vector2(Screen.width / 2f, Screen.height / 2f);
            horizontalAction.Push(this);
            verticalAction.Push(this);
            submitAction.Push(this);
            cursorImage.gameObject.SetActive(true);
            cursorImage.position = position;
        }

        public void DisableMouse()
        {
            if (!isEnabled) return;
            isEnabled = false;
            horizontalAction.Pop(this);
            verticalAction.Pop(this);
            submitAction.Pop(this);
            cursorImage.gameObject.SetActive(false);
        }

        private void OnDisable() => DisableMouse();

        private void Update()
        {
            if (!isEnabled) return;

            // GetAxis returning null counts as no movement.
            var move = new Vector2(horizontalAction.GetAxis(this) ?? 0f, verticalAction.GetAxis(this) ?? 0f);
            // Unscaled time keeps it moving while Time.timeScale is zero; at speed 1000 and a full
            // axis, a 0.016 s frame moves it 16 pixels.
            position += move * (speed * Time.unscaledDeltaTime);
            // Kept within the screen, from 0 to its width and height.
            position.x = Mathf.Clamp(position.x, 0f, Screen.width);
            position.y = Mathf.Clamp(position.y, 0f, Screen.height);
            cursorImage.position = position;

            if (submitAction.GetButtonDown(this) == true) OnSubmitButtonPressed.Invoke();
        }
    }
}
