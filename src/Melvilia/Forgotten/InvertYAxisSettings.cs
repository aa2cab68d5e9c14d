/*
 * Shows the stored invert-Y flag on a toggle and binds the toggle so that changes are written back
 * to the settings asset.
 */
using Melvilia.Forgotten.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Melvilia.Forgotten
{
    public class InvertYAxisSettings : MonoBehaviour
    {
        [SerializeField] private PlayerSettingsSo settings;
        [SerializeField] private ToggleView invertYaxisToggleView;
    
        private void OnEnable()
        {
            // Sets the toggle's shown state from the stored flag before binding it.
            ApplyInvertYAxis(settings.InvertYAxis);
        
            invertYaxisToggleView.Bind(settings.InvertYAxis, value => { settings.InvertYAxis = value; });
        }

        private void ApplyInvertYAxis(bool value)
        {
            invertYaxisToggleView.GetToggle.isOn = value;
        }
    }
}
