/*
 * Keeps a stack of CanvasGroup menus in which only the top one is shown, and ties the whole game
 * pause to that stack. The first push pauses play: time scale drops to zero, interaction and the
 * player cursor are turned off, the listed inputs are blocked and audio is paused. The pop that
 * empties the stack undoes all of that. The toggle input, or the Steam overlay opening, shows the
 * base menu. Later toggle presses pop one level at a time. Inspecting an object or editing the
 * family tree stops both triggers, and the settings submenu also stops the toggle.
 */
using Melvilia.Forgotten;
using Melvilia.Forgotten.Audio;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using Sirenix.OdinInspector;
using Steamworks;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Forgotten
{
    public class PauseMenuHandler : MonoBehaviour
    {
        [SerializeField] private InputSo togglePauseMenu;
        [SerializeField] private InputSo[] blockedInputs;
        [SerializeField] private ActionComponent cursorOnAction;
        [SerializeField] private ActionComponent cursorOffAction;
        [SerializeField] private PlayerCursorHandler playerCursor;
        [SerializeField] private InspectableCanvas inspectableCanvas;
        /// <summary>
        /// Set from outside through InSettingsSubMenu; while true, the toggle input is ignored so
        /// the submenu must close itself.
        /// </summary>
        [SerializeField] bool inSettingsSubMenu;

        /// <summary>
        /// Its top is the only enabled menu; an empty stack means the game is running.
        /// </summary>
        Stack<CanvasGroup> menuStack = new();
        InteractionFocus interactionFocus;
        /// <summary>
        /// Cursor visibility recorded by PauseGame, so ResumeGame shows the player cursor again
        /// only if it was visible before the pause.
        /// </summary>
        bool wasPlayerCursorShown;
        public bool IsEditingFamilyTree { get; set; } = false;
        public void InSettingsSubMenu(bool value) => inSettingsSubMenu = value;

        /// <summary>
        /// Kept in a field so the overlay callback registration stays alive as long as this
        /// component.
        /// </summary>
        protected Callback<GameOverlayActivated_t> gameOverlayActivated;

        public UnityEvent onPause, onResume;

        private void OnEnable()
        {
            if (SteamManager.Initialized)
            {
                // Without an initialized Steam client no callback is registered and overlay events
                // have no effect.
                gameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
            }

            interactionFocus = FindAnyObjectByType<InteractionFocus>();
            // Registers this component on the toggle input; OnDisable pops it again, so reads with
            // this as owner are only valid while enabled.
            togglePauseMenu.Push(this);
        }

        private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
        {
            // Only the overlay opening is handled; when it closes the pause menu stays open until
            // the player dismisses it.
            if (pCallback.m_bActive != 0)
            {
                if (inspectableCanvas.IsInspecting || IsEditingFamilyTree)
                {
                    return;
                }
                
                // If a menu is already open the overlay leaves the stack as it is rather than
                // stacking a second base menu.
                if (menuStack.IsEmpty())
                {
                    onPause?.Invoke();
                    PushMenu(pauseMenuBase);
                }
            }
        }

        [SerializeField] private GameObject pauseMenuBackground;
        [SerializeField] private CanvasGroup pauseMenuBase;

        private float prevTimeScale = 1f;
        [SerializeField] private InputMode inputMode;

        /// <summary>
        /// Gamepad mode runs the cursor-off action and mouse-and-keyboard runs the cursor-on
        /// action; any other mode does nothing. PauseGame calls it once and then keeps it
        /// subscribed to input changes until ResumeGame.
        /// </summary>
        private void AutoSelectButtons(InputMode.Mode mode)
        {
            if (mode == InputMode.Mode.Gamepad)
            {
                cursorOffAction.Execute();
            }
            else if (mode == InputMode.Mode.MouseAndKeyboard)
            {
                cursorOnAction.Execute();
            }
        }

        private void OnDisable() => togglePauseMenu.Pop(this);

        private void Update()
        {
            // GetButtonDown returns a nullable result; null counts as not pressed.
            if (togglePauseMenu.GetButtonDown(this) ?? false)
            {
                if (inspectableCanvas.IsInspecting || IsEditingFamilyTree || inSettingsSubMenu)
                {
                    return;
                }
                HandlePress();
            }
        }

        /// <summary>
        /// An empty stack pauses and opens the base menu; otherwise only the top menu closes. For
        /// example, with base and options open, one press returns to base and a second press
        /// resumes the game.
        /// </summary>
        private void HandlePress()
        {
            if (menuStack.IsEmpty())
            {
                onPause?.Invoke();
                PushMenu(pauseMenuBase);
                return;
            }

            PopMenu();
        }

        /// <summary>
        /// The first push pauses and shows the background. Later pushes hide the current top so a
        /// single menu is visible and interactable.
        /// </summary>
        public void PushMenu(CanvasGroup menu)
        {
            if (menuStack.IsEmpty())
            {
                PauseGame();
                pauseMenuBackground.SetActive(true);
            }
            else
            {
                SetMenuEnabled(menuStack.Peek(), false);
            }

            menuStack.Push(menu);
            SetMenuEnabled(menu, true);
        }

        /// <summary>
        /// Must only be called while a menu is open, since Stack.Pop throws on an empty stack.
        /// Removing the last menu hides the background and resumes. Otherwise the menu below is
        /// enabled again.
        /// </summary>
        public void PopMenu()
        {
            SetMenuEnabled(menuStack.Pop(), false);

            if (menuStack.IsEmpty())
            {
                pauseMenuBackground.SetActive(false);
                ResumeGame();
                return;
            }

            SetMenuEnabled(menuStack.Peek(), true);
        }

        /// <summary>
        /// Sets both interactable and active so a hidden menu can't take input.
        /// </summary>
        private void SetMenuEnabled(CanvasGroup menu, bool enabled)
        {
            menu.interactable = enabled;
            menu.gameObject.SetActive(enabled);
        }

        /// <summary>
        /// Sets Unity's global listener volume, which covers every audio source.
        /// </summary>
        public void VolumeSliderCallback(float value)
        {
            AudioListener.volume = value;
        }

        public void RestartGame()
        {
            // KEEP THIS AS A BUILD INDEX OR WILL BREAK!
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            // Time.timeScale and the blocked inputs are not reset by a scene load, so resuming is
            // needed or the reloaded scene would start frozen.
            ResumeGame();
        }

        public void PauseGame()
        {
            if (interactionFocus != null) interactionFocus.InteractionOn = false;

            // Read before the cursor is hidden, or the saved state would always be hidden.
            wasPlayerCursorShown = playerCursor.IsPlayerCursorShown;
            playerCursor.ImmediatelyHideCursor();

            // Saves the current scale rather than assuming 1, so a pause during slow motion
            // resumes at that speed; a second pause keeps the scale the first one saved.
            if (Time.timeScale > 0f) prevTimeScale = Time.timeScale;
            Time.timeScale = 0f;
            // Applies the right cursor for the current device at once, then subscribes so a device
            // switch during the pause updates it.
            AutoSelectButtons(inputMode.ActiveMode);
            // Registers this component on the blocked inputs; ResumeGame pops it again.
            blockedInputs.Push(this);
            inputMode.OnInputChanged += AutoSelectButtons;
            AudioManager._instance.PauseAll();
        }

        public void ResumeGame()
        {
            // Unsubscribed first so a device switch after resuming no longer changes the cursor.
            // The cursor-off action then runs whatever the device.
            inputMode.OnInputChanged -= AutoSelectButtons;
            cursorOffAction.Execute();
            Time.timeScale = prevTimeScale;
            onResume?.Invoke();
            if (interactionFocus != null) interactionFocus.InteractionOn = true;
            blockedInputs.Pop(this);
            AudioManager._instance.UnPauseAll();

            // Restore player cursor if enabled earlier
            if (wasPlayerCursorShown)
            {
                playerCursor.ShowCursor();
            }
        }
    }
}
