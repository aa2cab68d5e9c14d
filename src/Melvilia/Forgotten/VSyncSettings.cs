/*
 * Keeps the stored vsync flag, QualitySettings.vSyncCount and the toggle in step, and hides the
 * frame-rate dropdown while vsync is on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class VSyncSettings : MonoBehaviour
    {
        [SerializeField] private PlayerSettingsSo settings;
        [SerializeField] private Toggle vsyncToggle;
        [SerializeField] private GameObject fpsDropdown;
        
        void OnEnable()
        {
            ToggleVSync(settings.VsyncProperty == 1);
        }

        /// <summary>
        /// On standalone platforms, Unity ignores Application.targetFrameRate while vSyncCount is
        /// set, so the FPS dropdown is hidden whenever vsync is on.
        /// </summary>
        public void ToggleVSync(bool value)
        {
            if (value)
            {
                settings.VsyncProperty = 1;
                QualitySettings.vSyncCount = 1;
                fpsDropdown.SetActive(false);
            }
            else if (!value)
            {
                settings.VsyncProperty = 0;
                QualitySettings.vSyncCount = 0;
                fpsDropdown.SetActive(true);
            }
            vsyncToggle.isOn = value;
        }
    }
}
