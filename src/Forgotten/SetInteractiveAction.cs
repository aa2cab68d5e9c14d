/*
 * Sets one interactable's interactive flag on Execute and restores, on Undo, the flag it had just
 * before.
 */
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using System;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class SetInteractiveAction : ActionBase
    {
        [SerializeField]
        private bool interactive;

        [SerializeField]
        [FindComponent]
        private IInteractable interactable;

        private bool wasInteractive;

        public override void Execute()
        {
            // Recorded on every Execute, so after two Executes, Undo restores the value seen by
            // the second Execute, not the original.
            wasInteractive = interactable.IsInteractive;
            interactable.IsInteractive = interactive;
        }

        public override void Undo()
        {
            interactable.IsInteractive = wasInteractive;
        }
    }
}
