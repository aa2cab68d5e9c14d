/*
 * Lists the screen resolutions that match one aspect ratio in a dropdown, with one entry per width
 * and height whatever the refresh rate, and marks the entry for the current screen.
 * dropDownResolutions holds the resolution behind each option, index for index. If the current
 * size can't be matched, the first entry no wider than the screen is marked and applied.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class ScreenResolutionSettings : MonoBehaviour
    {
        [SerializeField] private Vector2Int aspectRatio = new Vector2Int(16, 9);
        [SerializeField] private TMP_Dropdown screenResolutionDropdown;

        private List<Resolution> supportedResolutions = new List<Resolution>();
        private readonly List<Resolution> dropDownResolutions = new List<Resolution>();

        private void Start()
        {
            InitializeScreenResolutionSettings();
        }

        private void InitializeScreenResolutionSettings()
        {
            SetDropDown();
        }

        private void SetDropDown()
        {
            dropDownResolutions.Clear();
            screenResolutionDropdown.options.Clear();
            
            supportedResolutions = GetAllSupportedResolutions();
            // Reversed so that the entries, and the first-match search in SetDefaultDropDownValue,
            // run in the opposite order from Screen.resolutions.
            supportedResolutions.Reverse();

            foreach (var resolution in supportedResolutions)
            {
                // The text before "@" in ToString is used as the size label, so 60 Hz and 144 Hz
                // at the same width and height become one entry, whichever is met first.
                var totalRes = resolution.ToString().Split("@")[0];

                if (ResolutionAlreadyInDropDown(totalRes)) continue;
                
                var item = new TMP_Dropdown.OptionData(totalRes);
                screenResolutionDropdown.options.Add(item);
                dropDownResolutions.Add(resolution);
            }

            // In full screen, the current resolution must be in the filtered list exactly, refresh
            // rate included. In a window, the window size and current refresh rate are formatted
            // like ToString and compared as text.
            if (Screen.fullScreen)
            {
                if (supportedResolutions.Contains(Screen.currentResolution))
                {
                    SetDropDownValue(Screen.currentResolution.ToString().Split("@")[0]);
                }
                else
                {
                    SetDefaultDropDownValue();
                }
            }
            else
            {
                // If this text differs from ToString in any detail, such as number format, no
                // match is found and the default is used instead.
                var currentResolution = $"{Screen.width} x {Screen.height} @ {Screen.currentResolution.refreshRateRatio.value}Hz";

                if (supportedResolutions.FindIndex(resolution => resolution.ToString() == currentResolution) != -1)
                {
                    SetDropDownValue(currentResolution.Split("@")[0]);
                }
                else
                {
                    SetDefaultDropDownValue();
                }
            }
        }

        private bool ResolutionAlreadyInDropDown(string res)
        {
            return dropDownResolutions.Exists(r => r.ToString().Split("@")[0] == res);
        }

        /// <summary>
        /// Marks and applies the first entry whose width doesn't exceed the screen's current width.
        /// Example: with a screen 1920 wide and entries 2560, 1920 and 1280, 2560 is skipped and
        /// index 1 is chosen. If every entry is wider, nothing changes.
        /// </summary>
        private void SetDefaultDropDownValue()
        {
            for(var i = 0; i < dropDownResolutions.Count; i++)
            {
                if (Screen.currentResolution.width < dropDownResolutions[i].width) continue;
                    
                ApplyAspectRatio(i);
                screenResolutionDropdown.captionText.text = screenResolutionDropdown.options[i].text;
                screenResolutionDropdown.value = i;
                break;
            }
        }

        /// <summary>
        /// Only marks the entry; unlike the default path, it doesn't change the resolution.
        /// </summary>
        private void SetDropDownValue(string currentResolution)
        {
            for(var i = 0; i < dropDownResolutions.Count; i++)
            {
                if (dropDownResolutions[i].ToString().Split("@")[0] != currentResolution) continue;
                    
                screenResolutionDropdown.captionText.text = screenResolutionDropdown.options[i].text;
                screenResolutionDropdown.value = i;
                break;
            }
        }

        private List<Resolution> GetAllSupportedResolutions() 
        {
            var ret = new List<Resolution>();

            var aspect = aspectRatio.x / (float)aspectRatio.y;
            
            foreach (var resolution in Screen.resolutions)
            {
                // Mathf.Approximately allows only a tiny tolerance, so 1920x1080 matches 16:9
                // while 1366x768 (about 1.7786 against 1.7778) is left out.
                if(Mathf.Approximately(resolution.width / (float)resolution.height, aspect))
                {
                    ret.Add(resolution);
                } 
            }

            return ret;
        } 
        
        /// <summary>
        /// value is a dropdown index. The matching size is looked up again in a freshly filtered
        /// list and applied with the current full-screen state kept; if nothing matches, no
        /// resolution is set.
        /// </summary>
        public void ApplyAspectRatio(int value)
        {
            var selectedResolution = dropDownResolutions[value];

            foreach (var resolution in GetAllSupportedResolutions())
            {
                if (selectedResolution.width == resolution.width && selectedResolution.height == resolution.height)
                {
                    Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
                    break;
                }
            }
        }
    }
}
