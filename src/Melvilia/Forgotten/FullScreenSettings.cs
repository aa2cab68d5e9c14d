/*
 * Keeps a toggle and the window's full-screen state in step: on enable it reads the real state,
 * and each toggle change writes it back to the screen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class FullScreenSettings : MonoBehaviour
    {
        [SerializeField] private Toggle fullScreenToggle;
        private bool isFullScreen;
        
        void OnEnable()
        {
            isFullScreen = Screen.fullScreen;
            ToggleFullScreen(isFullScreen);
        }

        public void ToggleFullScreen(bool value)
        {
            isFullScreen = value;
            fullScreenToggle.isOn = isFullScreen;
            Screen.fullScreen =isFullScreen;
        }
    }
}
