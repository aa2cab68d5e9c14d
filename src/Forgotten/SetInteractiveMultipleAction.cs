/*
 * Sets the same interactive flag on every interactable in a serialized list when executed.
 */
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class SetInteractiveMultipleAction : ActionBase
    {
        [SerializeField]
        private bool interactive;

        [SerializeField]
        private List<IInteractable> interactables;

        public override void Execute()
        {
            // An empty list makes Execute do nothing. With interactive false and three entries,
            // all three stop being interactive.
            foreach (IInteractable interactable in interactables)
            {
                interactable.IsInteractive = interactive;
            }
        }

        public override void Undo()
        {
        }
    }
}
