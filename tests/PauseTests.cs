/*
 * Covers the Phase 1 pause menu, restart, the debug panel and timers. Walk moves the player
 * backward for half a second and returns the distance covered, which separates frozen movement
 * from free movement. The debug tests open the panel with the ToggleDebugPanel input and then
 * click its buttons by name. The timer test builds its action and condition by hand, filling their
 * private fields by reflection, and checks them against the same Alarm timer.
 */
using System.Linq;
using Forgotten;
using Forgotten.DebugBuild;
using Forgotten.EventSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class PauseTests : GameTest
    {
        private readonly PlayerController player;

        public PauseTests()
        {
            EngineHost.LoadScene("Phase 1");
            player = Object.FindObjectOfType<PlayerController>();
            EngineHost.Run(0.2f);
        }

        private float Walk()
        {
            var start = player.transform.position;
            EngineHost.SetRewiredAxis("MoveVertical", -1f);    // back, away from what stands ahead
            EngineHost.Run(0.5f);
            EngineHost.SetRewiredAxis("MoveVertical", 0f);
            return Vector3.Distance(start, player.transform.position);
        }

        [Fact]
        public void PauseFreezesTimeAndMovementAndResumeRestoresThem()
        {
            // Two rounds show that pausing still works after a resume, not only the first time.
            for (var round = 0; round < 2; round++)
            {
                Press("Pause");
                Assert.Equal(0f, Time.timeScale);
                Assert.True(Find<CanvasGroup>("Pause Menu").gameObject.activeInHierarchy);
                // With timeScale at 0, half a second of input must move the player not at all.
                Assert.Equal(0f, Walk());

                Assert.True(EngineHost.Click("Resume"));
                EngineHost.Step(Frame);
                Assert.Equal(1f, Time.timeScale);
                Assert.False(Find<CanvasGroup>("Pause Menu").gameObject.activeInHierarchy);
                // After Resume, the same half second must cover more than 2 m.
                Assert.True(Walk() > 2f);
            }
        }

        [Fact]
        public void RestartReloadsTheSceneUnfrozenWithOrWithoutAPause()
        {
            var loads = 0;
            // Counts scene loads so each restart path can be shown to reload once.
            SceneManager.sceneLoaded += (_, _) => loads++;
            Press("Pause");
            Assert.True(EngineHost.Click("Restart"));
            EngineHost.Step(Frame);
            Assert.Equal(1, loads);
            Assert.Equal(1f, Time.timeScale);

            // The second restart calls the handler directly without pausing, so timeScale was
            // never zeroed for it.
            Object.FindObjectOfType<PauseMenuHandler>().RestartGame();
            EngineHost.Step(Frame);
            Assert.Equal(2, loads);
            Assert.Equal("Phase 1", SceneManager.GetActiveScene().name);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void TheDebugPanelTogglesTheEventManagerOnlyInDebugBuilds()
        {
            var events = Object.FindObjectOfType<EventManager>();
            Press("ToggleDebugPanel");
            Assert.True(EngineHost.Click("Toggle Executing"));
            EngineHost.Step(Frame);
            Assert.False(events.Executing);
            // The indicator image turns red along with Executing becoming false.
            Assert.Equal(Color.red, Find<UnityEngine.UI.Image>("Executing").color);

            // With the debug flag off, the reloaded panel must be inactive. FindObjectOfType(true)
            // includes inactive objects, so it is still found.
            EngineHost.DebugBuild = false;
            EngineHost.LoadScene("Phase 1");
            Assert.False(Object.FindObjectOfType<DebugDropDownPanel>(true).gameObject.activeSelf);
        }

        [Fact]
        public void TheFreeCamTakesThePlayersPlaceAndGoesWhenThePlayerComesBack()
        {
            Press("ToggleDebugPanel");
            Assert.True(EngineHost.Click("Free Cam"));
            Assert.False(player.gameObject.activeInHierarchy);
            // The free cam is an instantiated object, hence the (Clone) suffix the lookups use.
            Assert.NotNull(GameObject.Find("Free Cam(Clone)"));

            Assert.True(EngineHost.Click("Player Cam"));
            EngineHost.Step(Frame);
            Assert.True(player.gameObject.activeInHierarchy);
            Assert.Null(GameObject.Find("Free Cam(Clone)"));
        }

        [Fact]
        public void TheScenePanelListsTheBuildsScenesButTheExcludedAndLoadsTheChosenOne()
        {
            Press("ToggleDebugPanel");
            Assert.True(EngineHost.Click("Scenes"));
            // Sorted by name so listing order is ignored, but exactly these four must be present;
            // any extra scene fails the test.
            Assert.Equal(new[] { "0: Main Menu", "1: Phase 1", "2: Prologue", "3: Phase 2" },
                Object.FindObjectsOfType<Chinchillada.Foundation.UI.ButtonController>().Select(b => b.name).OrderBy(n => n));

            Assert.True(EngineHost.Click("0: Main Menu"));
            EngineHost.Step(Frame);
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ATimerRunsPausesAndResetsThroughItsActionAndMeetsItsCondition()
        {
            var timers = Object.FindObjectOfType<TimersManager>();
            SetTimerStateAction Set(Timer.State state, bool reset = false)
            {
                var action = new SetTimerStateAction();
                EngineHost.SetField(action, "timersManager", timers);
                EngineHost.SetField(action, "name", "Alarm");
                EngineHost.SetField(action, "state", state);
                EngineHost.SetField(action, "resetToStart", reset);
                return action;
            }
            var running = new TimerCondition();
            EngineHost.SetField(running, "timersManager", timers);
            EngineHost.SetField(running, "name", "Alarm");
            // Satisfied only while the Alarm timer's state is running.
            EngineHost.SetField(running, "state", Timer.State.running);
            var alarm = timers.GetTimerByName("Alarm");

            Set(Timer.State.running).Execute();
            EngineHost.Run(1f);
            Assert.True(running.IsSatisfied());
            Assert.Equal(1f, alarm.Current, 1);
            // After 1 s the display reads 89.0, which is 90 minus the elapsed second.
            Assert.Equal("Alarm: 89.0", Find<TMPro.TMP_Text>("Timer 1").text);

            Set(Timer.State.stopped).Execute();
            EngineHost.Run(1f);
            Assert.False(running.IsSatisfied());
            // Stopped, the timer keeps its 1 s through another second of play.
            Assert.Equal(1f, alarm.Current, 1);

            // With resetToStart, Execute also zeroes the count. Undo then restores both the
            // stopped state and the earlier 1 s.
            var restart = Set(Timer.State.running, reset: true);
            restart.Execute();
            Assert.Equal(0f, alarm.Current);
            restart.Undo();
            Assert.Equal(Timer.State.stopped, alarm.RunState);
            Assert.Equal(1f, alarm.Current, 1);
        }
    }
}
