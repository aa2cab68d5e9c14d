/*
 * Invokes one inspector-configured UnityEvent on execute and another on undo. Both start empty, so
 * without listeners the action does nothing, and the properties let code add listeners.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Forgotten.EventSystem
{
    [Serializable]
    public class UnityEventAction : ActionBase
    {
        public UnityEvent ExecuteEvent => executeEvent;
        public UnityEvent UndoEvent => undoEvent;
        
        [SerializeField]
        private UnityEvent executeEvent = new UnityEvent();

        [SerializeField]
        private UnityEvent undoEvent = new UnityEvent();

        public override void Execute() { ExecuteEvent.Invoke(); }
        public override void Undo() { UndoEvent.Invoke(); }
    }
}
