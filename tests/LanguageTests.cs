/*
 * Drives the settings menu's language dropdown and checks the selected locale, the label font, the
 * stored preference and the font fallback order. Most tests open Settings from the Main Menu
 * first. The duplicate-name test instead builds its own dropdown over three added locales. After
 * NewRun, the first test checks that the choice is still selected and shown in the caption.
 */
using System.Linq;
using Melvilia.Forgotten.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using Xunit;

namespace Tests
{
    public class LanguageTests : GameTest
    {
        /// <summary>
        /// Find runs again on every access, so this always returns the dropdown of the scene that
        /// is currently loaded.
        /// </summary>
        private static TMP_Dropdown Dropdown => Find<TMP_Dropdown>("Language");

        /// <summary>
        /// Steps one frame after the Settings click so the click takes effect before tests look up
        /// controls.
        /// </summary>
        private static void StartMenu()
        {
            EngineHost.LoadScene("Main Menu");
            EngineHost.Click("Settings");
            EngineHost.Step(Frame);
        }

        [Fact]
        public void PickingALanguageRelabelsTheMenuAndTheNextStartIsInIt()
        {
            StartMenu();
            var label = Find<TMP_Text>("Language Label");

            Assert.True(EngineHost.Pick("Language", "日本語"));
            Assert.Equal("ja", LocalizationSettings.SelectedLocale.Identifier.Code);
            Assert.Equal("Noto Sans JP SDF", label.font.name);
            Assert.Equal("ja", PlayerPrefs.GetString("Language"));

            NewRun();
            StartMenu();
            Assert.Equal("ja", LocalizationSettings.SelectedLocale.Identifier.Code);
            Assert.Equal("日本語", Dropdown.captionText.text);
        }

        [Fact]
        public void FallbackOrderPutsTheChosenLanguagesFontFirst()
        {
            StartMenu();
            // The table reference is read once and then indexed after each pick, so the assertions
            // pass only if this same list is reordered.
            var fallbacks = Dropdown.captionText.font.fallbackFontAssetTable;
            Assert.Equal("Noto Sans SC SDF", fallbacks[0].name);

            EngineHost.Pick("Language", "日本語");
            Assert.Equal("Noto Sans JP SDF", fallbacks[0].name);

            // Picks by option index rather than caption. The option at index 3 must put the
            // Simplified Chinese font back in front.
            EngineHost.Pick("Language", "3");
            Assert.Equal("Noto Sans SC SDF", fallbacks[0].name);
        }

        [Fact]
        public void ADuplicateNameIsListedOnceAndLaterOptionsKeepTheirLocales()
        {
            // Two locales share the caption English, so three locales should give two options.
            EngineHost.AddLocale("en", "English");
            EngineHost.AddLocale("qq", "English");
            EngineHost.AddLocale("fr", "Français");
            EngineHost.Build(() =>
            {
                var dropdown = new GameObject("Language").AddComponent<TMP_Dropdown>();
                // Wires the component's private dropDown field to the new dropdown, since nothing
                // else here assigns it.
                EngineHost.SetField(dropdown.gameObject.AddComponent<LanguageDropdown>(), "dropDown", dropdown);
            });
            EngineHost.Step(Frame);
            Assert.Equal(2, Dropdown.options.Count);

            // Index 1 is the second listed option, Français. Merging the duplicate captions must
            // not shift later options onto the wrong locale.
            EngineHost.Pick("Language", "1");
            Assert.Equal("fr", LocalizationSettings.SelectedLocale.Identifier.Code);
        }
    }
}
