/*
 * Fills a frame-rate dropdown from a fixed list and marks the entry that matches the stored
 * setting. When the player picks an entry, the chosen rate is written to the settings and to
 * Application.targetFrameRate.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class FPSSettings : MonoBehaviour
    {
        [SerializeField] private PlayerSettingsSo settings;
        [SerializeField] private TMP_Dropdown FPSDropdown;
        [SerializeField] private string uncappedText = "∞";
        /// <summary>
        /// Dropdown index i maps to fpsEntries[i]; -1 is shown with uncappedText and passed to
        /// targetFrameRate as it is.
        /// </summary>
        private List<int> fpsEntries = new List<int> { 30, 60, 120, -1};

        void OnEnable()
        {
            PopulateDropDown();
        }

        public void PopulateDropDown()
        {
            FPSDropdown.options.Clear();
            
            foreach(int fps in fpsEntries)
            {
                var item = new TMP_Dropdown.OptionData(fps == -1 ? uncappedText : fps.ToString());
                FPSDropdown.options.Add(item);
            }
            
            // Matching is done by label text. If the stored rate is not in the list, no entry is
            // marked and the dropdown keeps its previous value.
            for(int i = 0; i < FPSDropdown.options.Count; i++)
            {
                if (settings.FPSProperty == -1)
                {
                    if (FPSDropdown.options[i].text == uncappedText) 
                    {
                        SetCaptionText(i);
                        break;
                    }
                }
                else if (FPSDropdown.options[i].text == settings.FPSProperty.ToString()) 
                {
                    SetCaptionText(i);
                    break;
                }
            }
        }

        void SetCaptionText(int index)
        {
            FPSDropdown.captionText.text = FPSDropdown.options[index].text;
            FPSDropdown.value = index;
        }

        /// <summary>
        /// value is a dropdown index, used directly into fpsEntries (for example, 3 gives -1), so
        /// the options must stay in fpsEntries order.
        /// </summary>
        public void ApplyFPS(int value)
        {
            settings.FPSProperty = fpsEntries[value];
            Application.targetFrameRate = settings.FPSProperty;
        }
    }
}
