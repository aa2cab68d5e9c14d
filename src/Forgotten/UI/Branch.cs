/*
 * Draws the line that links a family member view to its parent view, using the line drawer found
 * among nested components. Show reads both line positions and redraws only when nothing is drawn
 * or either end has moved. The line is erased on Start and again whenever the component is
 * disabled.
 */
namespace Forgotten.UI
{
    using Chinchillada.Foundation;
    using Sirenix.Serialization;
    using UnityEngine;

    public class Branch : ChinchilladaBehaviour
    {
        [OdinSerialize, FindNestedComponents] private ILineDrawer lineDrawer;

        /// <summary>
        /// Reports the drawer's state, so it stays true while an animating drawer is partway
        /// through.
        /// </summary>
        public bool IsShowing => lineDrawer.IsDrawn;

        public void Show(FamilyMemberView origin)
        {
            var fromPosition = origin.ParentView.LinePosition;
            var toPosition = origin.LinePosition;
            
            // The approximate comparison keeps tiny float differences from restarting the drawing
            // every time Show is called with an unchanged layout.
            bool IsDifferent() =>
                !lineDrawer.IsDrawn
                || !MathHelper.Approximately(fromPosition, lineDrawer.From)
                || !MathHelper.Approximately(toPosition, lineDrawer.To);

            if (IsDifferent())
            {
                lineDrawer.DrawLine(fromPosition, toPosition);
            }
        }

        public void Hide()
        {
            lineDrawer.EraseLine();
        }

        private void Start()
        {
            Hide();
        }

        private void OnDisable()
        {
            Hide();
        }
    }
}
