/*
 * Serializable snapshot of the cursor lock mode and visibility that can be captured from and
 * applied to Unity's global Cursor.
 */
using System;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class CursorState
    {
        [SerializeField]
        private CursorLockMode lockMode;
        [SerializeField]
        private bool visible;

        /// <summary>
        /// Defaults give a locked, hidden cursor.
        /// </summary>
        public CursorState(CursorLockMode lockMode = CursorLockMode.Locked, bool visible = false)
        {
            this.lockMode = lockMode;
            this.visible = visible;
        }

        public void Apply()
        {
            Cursor.lockState = lockMode;
            Cursor.visible = visible;
        }

        public static CursorState Current()
        {
            return new CursorState(Cursor.lockState, Cursor.visible);
        }
    }
}
