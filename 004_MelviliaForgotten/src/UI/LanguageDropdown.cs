using System.Collections.Generic;
using Chinchillada.Foundation;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;



namespace Melvilia.Forgotten.UI
{
    public class LanguageDropdown : LocaleDependentBehaviour
    {
        [SerializeField, FindComponent(SearchStrategy.InChildren)]
        private TMP_Dropdown dropDown;


        private void OnEnable() => dropDown.onValueChanged.AddListener(OnSelectionChanged);
        private void OnDisable() => dropDown.onValueChanged.RemoveListener(OnSelectionChanged);


        /// <summary>
        /// Runs before the base Start so the placeholder option is in place while the locale is
        /// still loading.
        /// </summary>
        protected override void Start()
        {
            // Just to give it an initial size
            dropDown.ClearOptions();
            dropDown.options.Add(new TMP_Dropdown.OptionData("Loading..."));
            
            base.Start();
        }


        protected override void InitializeAfterLocale() => InitializeOptions();
        
        
        private void InitializeOptions()
        {
            List<string> options = new List<string>();
            int currentValue = 0;

            // Option indices map directly onto this list, which OnSelectionChanged and
            // OnSelectedLocaleChanged rely on.
            var availableLocales = LocalizationSettings.AvailableLocales.Locales;

            for (int i = 0; i < availableLocales.Count; ++i)
            {
                Locale locale = availableLocales[i];
                
                if (LocalizationSettings.SelectedLocale == locale)
                    currentValue = i;

                // Uses the language's own name when a culture is known, otherwise the locale's
                // string form.
                string optionText = availableLocales[i].Identifier.CultureInfo != null
                    ? availableLocales[i].Identifier.CultureInfo.NativeName
                    : availableLocales[i].ToString();
            
                // Duplicate names are skipped, which would shift later options away from their
                // locale indices.
                if (!options.Contains(optionText)) 
                    options.Add(optionText);
            }
            
            if (options.Count == 0)
            {
                options.Add("No Locales Available");
                // With nothing to choose, the single placeholder entry is shown but cannot be
                // selected.
                dropDown.interactable = false;
            }
            else
            {
                dropDown.interactable = true;
            }

            dropDown.ClearOptions();
            dropDown.AddOptions(options);
            // Shows the selection without raising onValueChanged, which would set the locale
            // again.
            dropDown.SetValueWithoutNotify(currentValue);
        }
        
        
        private void OnSelectionChanged(int index)
        {
            var locale = LocalizationSettings.AvailableLocales.Locales[index];
            
            // The dropdown itself does not need to hear about a change it caused.
            SetLocaleWithoutEvent(locale);
        }
        
        
        protected override void OnSelectedLocaleChanged(Locale locale)
        {
            // IndexOf returns -1 for a locale not in the list.
            int localeIndex = LocalizationSettings.AvailableLocales.Locales.IndexOf(locale);
            
            dropDown.SetValueWithoutNotify(localeIndex);
        }
    }
}
