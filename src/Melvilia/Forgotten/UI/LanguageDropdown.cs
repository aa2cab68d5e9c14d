/*
 * Fills a TextMeshPro dropdown with the available locales by native name and keeps it in step with
 * the selected locale. Start shows a placeholder until localization is ready. The options are then
 * built, with optionLocales holding the locale for each option index. Picking an option sets the
 * locale without re-entering this object's change handler. A locale change from elsewhere moves
 * the selection without firing the dropdown's value event, so the two never loop.
 */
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

        private readonly List<Locale> optionLocales = new List<Locale>();


        private void OnEnable() => dropDown.onValueChanged.AddListener(OnSelectionChanged);
        private void OnDisable() => dropDown.onValueChanged.RemoveListener(OnSelectionChanged);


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

            // Option indices map onto optionLocales, which OnSelectionChanged and
            // OnSelectedLocaleChanged rely on.
            var availableLocales = LocalizationSettings.AvailableLocales.Locales;
            optionLocales.Clear();

            for (int i = 0; i < availableLocales.Count; ++i)
            {
                Locale locale = availableLocales[i];

                // Without culture info, the locale's own string form is shown.
                string optionText = availableLocales[i].Identifier.CultureInfo != null
                    ? availableLocales[i].Identifier.CultureInfo.NativeName
                    : availableLocales[i].ToString();
            
                // Duplicate names are skipped, with their locales, so options stay aligned.
                if (!options.Contains(optionText))
                {
                    options.Add(optionText);
                    optionLocales.Add(locale);
                }

                // Matched by name, so a locale skipped as a duplicate selects the option of the
                // first locale sharing its name.
                if (LocalizationSettings.SelectedLocale == locale)
                    currentValue = options.IndexOf(optionText);
            }
            
            // With no locales, the dropdown shows a disabled message and optionLocales stays
            // empty.
            if (options.Count == 0)
            {
                options.Add("No Locales Available");
                dropDown.interactable = false;
            }
            else
            {
                dropDown.interactable = true;
            }

            dropDown.ClearOptions();
            dropDown.AddOptions(options);
            dropDown.SetValueWithoutNotify(currentValue);
        }
        
        
        private void OnSelectionChanged(int index)
        {
            var locale = optionLocales[index];
            
            // This object's handler is skipped because the dropdown already shows the choice.
            SetLocaleWithoutEvent(locale);
        }
        
        
        protected override void OnSelectedLocaleChanged(Locale locale)
        {
            int localeIndex = optionLocales.IndexOf(locale);
            
            dropDown.SetValueWithoutNotify(localeIndex);
        }
    }
}
