/*
 * Writes its configured message to the Unity console when executed. Undo is inherited and does
 * nothing.
 */
using System;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class LogAction : ActionBase
    {
        [SerializeField]
        private string message;

        #region IAction

        public override void Execute()
        {
            Debug.Log(message);
        }

        #endregion // IAction
    }
}
