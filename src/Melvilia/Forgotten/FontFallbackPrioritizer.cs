/*
 * Keeps a shared font priority asset matched to the selected locale while this component is
 * enabled. It applies the current locale at once and again on each locale change.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;



namespace Melvilia.Forgotten
{
    public class FontFallbackPrioritizer : MonoBehaviour
    {
        [SerializeField] private FontPrioritySettings prioritySettings;
        

        private void OnEnable()
        {
            LocalizationSettings.SelectedLocaleChanged += UpdateFallbackPriorities;
            UpdateFallbackPriorities(LocalizationSettings.SelectedLocale);
        }


        private void OnDisable() => LocalizationSettings.SelectedLocaleChanged -= UpdateFallbackPriorities;


        private void UpdateFallbackPriorities(Locale locale) => prioritySettings.UpdateFallbackPriorities(locale);
    }
}
