/*
 * Stores the chosen language code in PlayerPrefs and restores it on start. Once localization is
 * ready, a stored code that matches an available locale becomes the selection; otherwise the
 * current selection is stored. Later locale changes overwrite the stored code.
 */
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;



namespace Melvilia.Forgotten
{
    public class LanguagePreferenceHook : LocaleDependentBehaviour
    {
        [SerializeField]
        private string preferenceKey = "Language";


        protected override void InitializeAfterLocale()
        {
            if (!TryLoadPreferredLanguage())
                SaveSelectedLocale();
        }


        protected override void OnSelectedLocaleChanged(Locale locale) => SaveSelectedLocale();

        
        private bool TryLoadPreferredLanguage()
        {
            if(!PlayerPrefs.HasKey(preferenceKey))
                return false;
            
            string languageCode = PlayerPrefs.GetString(preferenceKey);

            // A stored code with no matching available locale counts as not loaded, so the current
            // selection is saved over it.
            if (!LocalizationSettings.AvailableLocales.Locales.TryFind(
                    availableLocale => availableLocale.Identifier.Code == languageCode,
                    out var locale))
                return false;
            
            // Uses the quiet setter so this object's own save handler does not run for the value
            // it just read.
            SetLocaleWithoutEvent(locale);
            return true;
        }

        
        private void SaveSelectedLocale()
        {
            string languageCode = LocalizationSettings.SelectedLocale.Identifier.Code;
            PlayerPrefs.SetString(preferenceKey, languageCode);
        }
    }
}
