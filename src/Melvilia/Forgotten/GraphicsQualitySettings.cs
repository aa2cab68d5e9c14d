/*
 * Builds a dropdown of four localized quality levels and marks the stored level. When the player
 * picks one, the index is stored and passed to QualitySettings as the quality level.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;

namespace Melvilia.Forgotten
{
    public class GraphicsQualitySettings : MonoBehaviour
    {
        [SerializeField] private PlayerSettingsSo settings;
        [SerializeField] private TMP_Dropdown graphicsQualityDropdown;
        
        [SerializeField] private LocalizedString low;
        [SerializeField] private LocalizedString medium;
        [SerializeField] private LocalizedString high;
        [SerializeField] private LocalizedString veryHigh;

        private List<string> graphicQualities = new List<string>();

        private void OnEnable()
        {
            SetupDropDown();
            SetDropDownValue();
        }

        private void SetupDropDown()
        {
            // Both lists are cleared first because this runs on every enable, and the labels are
            // looked up again so they follow the current locale.
            graphicQualities.Clear();
            graphicsQualityDropdown.options.Clear();
            
            graphicQualities.Add(low.GetLocalizedString());
            graphicQualities.Add(medium.GetLocalizedString());
            graphicQualities.Add(high.GetLocalizedString());
            graphicQualities.Add(veryHigh.GetLocalizedString());
            
            foreach(string graphicsQuality in graphicQualities)
            {
                var item = new TMP_Dropdown.OptionData(graphicsQuality);
                graphicsQualityDropdown.options.Add(item);
            }
        }

        private void SetDropDownValue()
        {
            // If the stored level is outside 0 to 3, nothing is marked and the dropdown keeps its
            // previous value.
            for(int i = 0; i < graphicQualities.Count; i++)
            {
                if (i == settings.GraphicsQualityProperty)
                {
                    graphicsQualityDropdown.captionText.text = graphicsQualityDropdown.options[i].text;
                    graphicsQualityDropdown.value = i;
                }
            }
        }

        /// <summary>
        /// level is the dropdown index, used as the project's quality level, so the option order
        /// must match quality levels 0 to 3.
        /// </summary>
        public void ApplyGraphicsQuality(int level)
        {
            settings.GraphicsQualityProperty = level;
            QualitySettings.SetQualityLevel(level);
        }
    }
}
