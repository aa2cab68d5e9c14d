/*
 * Exercises the settings menu. Changes to VSync, frame rate, quality, mouse sensitivity and Y
 * inversion must take effect in the engine and be stored in PlayerPrefs. A later run must start
 * from the stored values. OpenSettings opens the panel from the main menu and gives each step one
 * frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SettingsTests : GameTest
    {
        private static void OpenSettings()
        {
            EngineHost.LoadScene("Main Menu");
            EngineHost.Step(Frame);
            Assert.True(EngineHost.Click("Settings"));
            EngineHost.Step(Frame);
        }

        [Fact]
        public void ChangedSettingsApplyAndAreStored()
        {
            OpenSettings();
            Assert.False(Find<TMP_Dropdown>("FPS").gameObject.activeSelf);     // VSync is on at first

            // Turning VSync off shows the FPS dropdown. FPS option "2" gives 120 fps, and quality
            // option "0" shows as "Low".
            Assert.True(EngineHost.PointerClick("VSync"));
            Assert.True(EngineHost.Pick("FPS", "2"));
            Assert.True(EngineHost.Pick("Quality", "0"));
            Assert.True(EngineHost.Slide("MouseSensitivity", 7.5f));
            Assert.True(EngineHost.PointerClick("InvertY"));

            Assert.Equal(0, QualitySettings.vSyncCount);
            Assert.Equal(120, Application.targetFrameRate);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Equal("Low", EngineHost.ShownText(Find<TMP_Dropdown>("Quality").captionText));
            Assert.Equal(0, PlayerPrefs.GetInt("Vsync"));
            Assert.Equal(120, PlayerPrefs.GetInt("FPS"));
            Assert.Equal(0, PlayerPrefs.GetInt("GraphicsQuality"));
            Assert.Equal(7.5f, PlayerPrefs.GetFloat("MouseSensitivity"));
            Assert.Equal(1, PlayerPrefs.GetInt("InvertYaxis"));
        }

        [Fact]
        public void ASecondRunStartsWithTheStoredSettings()
        {
            OpenSettings();
            EngineHost.PointerClick("VSync");
            EngineHost.Pick("FPS", "2");
            EngineHost.Slide("MouseSensitivity", 7.5f);

            // After NewRun, the reopened menu shows the stored values and the stored frame rate is
            // applied, with no new change made.
            NewRun();
            OpenSettings();

            Assert.False(Find<Toggle>("VSync").isOn);
            Assert.Equal("120", Find<TMP_Dropdown>("FPS").captionText.text);
            Assert.Equal(120, Application.targetFrameRate);
            Assert.Equal(7.5f, Find<Slider>("MouseSensitivity").value);
        }

        [Fact]
        public void TheUnlimitedFrameRateIsMinusOne()
        {
            OpenSettings();
            EngineHost.PointerClick("VSync");
            // Option "1" is picked first so that "3" is a change from it. The last option maps to
            // -1, which is applied, stored and shown as ∞.
            EngineHost.Pick("FPS", "1");

            EngineHost.Pick("FPS", "3");

            Assert.Equal(-1, Application.targetFrameRate);
            Assert.Equal(-1, PlayerPrefs.GetInt("FPS"));
            Assert.Equal("∞", Find<TMP_Dropdown>("FPS").captionText.text);
        }
    }
}
