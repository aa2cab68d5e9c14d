/*
 * Activates or deactivates a GameObject, saving activeSelf first so Undo can restore it.
 * activeSelf ignores parents, so undo restores the object's own flag even when a parent keeps it
 * hidden.
 */
using System;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class SetEnabledAction : ActionBase
    {
        [SerializeField]
        private GameObject target;

        [SerializeField]
        private bool value;

        private bool oldValue;
        
        #region IAction

        public override void Execute()
        {
            oldValue = target.activeSelf;
            target.SetActive(value);
        }

        public override void Undo()
        {
            target.SetActive(oldValue);
        }

        #endregion // IAction
    }
}
