/*
 * Logs its message on execute and logs the same message with its characters reversed on undo, so
 * "door" becomes "rood".
 */
using System;
using System.Linq;
using UnityEngine;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class PrintMessageAction : ActionBase
    {
        [SerializeField]
        private string message;

        public override void Execute() { Debug.Log(message); }
        public override void Undo() { Debug.Log(new string(message.Reverse().ToArray())); }
    }
}
