/*
 * Drives the Main Menu scene through the engine host. Starting a run waits on the blink, hovering
 * Start scales it, and the cursor follows the input mode. A built panel fades out and in, and Quit
 * requests the end of the run. OpenMenu waits half a second so the menu has settled before each
 * test acts.
 */
using Melvilia.Forgotten;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        private static void OpenMenu()
        {
            EngineHost.LoadScene("Main Menu");
            EngineHost.Run(0.5f);                       // the eyes are open
        }

        [Fact]
        public void StartLoadsPhaseOneOnlyOnceTheEyesAreClosed()
        {
            OpenMenu();
            var eyes = Find<Animator>("Main Menu Controller");
            Assert.True(eyes.GetCurrentAnimatorStateInfo(0).IsName("EyesAreOpen"));

            EngineHost.Click("Start");
            // At 0.4 s the scene is unchanged and the blink sound has started. By 0.6 s Phase 1 is
            // active, so loading waits for the blink.
            EngineHost.Run(0.4f);
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
            Assert.Contains("event:/UI/Blink Start", EngineHost.FmodStartedEvents);

            EngineHost.Run(0.2f);
            Assert.Equal("Phase 1", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void HoveringStartGrowsItAndLeavingShrinksIt()
        {
            OpenMenu();
            var start = Find<Transform>("Start");
            EngineHost.PointerEnter("Start");
            EngineHost.Run(0.3f);
            Assert.Equal(1.2f, start.localScale.x, 2);

            EngineHost.PointerExit("Start");
            EngineHost.Run(0.3f);
            Assert.Equal(1f, start.localScale.x, 2);
        }

        [Fact]
        public void AnInputModeChangeFlipsTheCursor()
        {
            // Hidden first, so the next assertion shows that the menu itself makes the cursor
            // visible.
            Cursor.visible = false;
            OpenMenu();
            Assert.True(Cursor.visible);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);

            // A joystick as the last active controller must, within a frame, report Gamepad mode
            // and hide and lock the cursor. A mouse shows the cursor again.
            EngineHost.SetLastActiveController(ControllerType.Joystick);
            EngineHost.Step(Frame);
            Assert.Equal(InputMode.Mode.Gamepad, Find<InputMode>("Input Mode").ActiveMode);
            Assert.False(Cursor.visible);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            EngineHost.SetLastActiveController(ControllerType.Mouse);
            EngineHost.Step(Frame);
            Assert.True(Cursor.visible);
        }

        [Fact]
        public void FadedOutPanelIsDeactivatedAndFadesBackInAndQuitEndsTheRun()
        {
            OpenMenu();
            CanvasGroup panel = null;
            // The panel is made inside Build and passed straight to the controller's fade methods.
            EngineHost.Build(() => panel = Example.Scenes.UIObject("Panel").AddComponent<CanvasGroup>());
            var menu = Find<MainMenuController>("Main Menu Controller");

            menu.FadeOutCanvas(panel);
            // Still active at 0.25 s and inactive by 0.55 s, so the fade-out finishes between
            // those times and then deactivates the panel.
            EngineHost.Run(0.25f);
            Assert.True(panel.gameObject.activeSelf);
            EngineHost.Run(0.3f);
            Assert.False(panel.gameObject.activeSelf);

            // Fading in must reactivate the panel and end at full alpha.
            menu.FadeInCanvas(panel);
            EngineHost.Run(0.55f);
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal(1f, panel.alpha, 3);

            EngineHost.Click("Quit");
            EngineHost.Run(0.6f);
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
