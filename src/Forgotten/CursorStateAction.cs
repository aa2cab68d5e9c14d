/*
 * Action that applies a configured cursor state and, on Undo, restores the state it replaced.
 */
using System;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class CursorStateAction : ActionBase
    {
        [SerializeField]
        private CursorState cursorState = new CursorState(CursorLockMode.Locked, false);
        
        private CursorState previousState;

        public override void Execute()
        {
            previousState = CursorState.Current();
            cursorState.Apply();
        }

        public override void Undo()
        {
            previousState?.Apply();
            // Clearing the snapshot makes a second Undo do nothing.
            previousState = null;
        }
    }
}
