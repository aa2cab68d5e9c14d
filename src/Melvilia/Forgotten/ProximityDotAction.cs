/*
 * Turns interaction focus and the proximity dots on or off together, as set by executeState; undo
 * flips both to the opposite of the current interaction flag.
 */
using Chinchillada.Foundation;
using Forgotten;
using Forgotten.EventSystem;
using System;
using UnityEngine;

namespace Melvilia.Forgotten
{
    [Serializable]
    public class ProximityDotAction : ActionBase
    {
        [SerializeField, FindComponent]
        private ProximityDotCanvas proximityDotCanvas;
        [SerializeField, FindComponent]
        private InteractionFocus interactionFocus;
        [SerializeField]
        private State executeState;

        public override void Execute()
        {
            // Hide clears the interaction flag and hides the dots, while Show sets the flag and
            // shows them.
            switch (executeState)
            {
                case State.Hide:
                    interactionFocus.InteractionOn = false;
                    proximityDotCanvas.HideDots();
                    break;
                case State.Show:
                    interactionFocus.InteractionOn = true;
                    proximityDotCanvas.ShowDots();
                    break;

                default:
                    break;
            }
        }

        public override void Undo()
        {
            // Undo reads the live InteractionOn flag rather than executeState, so it inverts
            // whatever state is current; for example, after a Show execute InteractionOn is true,
            // so Undo hides the dots.
            if (interactionFocus.InteractionOn)
            {
                interactionFocus.InteractionOn = false;
                proximityDotCanvas.HideDots();
            }
            else
            {
                interactionFocus.InteractionOn = true;
                proximityDotCanvas.ShowDots();
            }
        }

        private enum State
        {
            Hide,
            Show
        }
    }
}
