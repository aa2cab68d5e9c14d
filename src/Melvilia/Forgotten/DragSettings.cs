/*
 * Keeps the mouse-drag toggle in step with the player settings asset. Each enable sets the toggle
 * to the stored value, then binds it so later changes are written back.
 */
using Melvilia.Forgotten.UI;
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class DragSettings : MonoBehaviour
    {
        [SerializeField] private PlayerSettingsSo settings;
        [SerializeField] private ToggleView mouseDragView;

        // Assigns listeners to the corresponding elements in the UI.
        private void OnEnable()
        {
            mouseDragView.GetToggle.isOn = settings.MouseDrag;
            mouseDragView.Bind(settings.MouseDrag, (value) =>
            {
                settings.MouseDrag = value;
            });            
        }
    }
}
