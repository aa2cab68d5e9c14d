/*
 * A debug step that works both as an action and as a condition. Execute and IsSatisfied only log
 * the serialized message, and IsSatisfied always returns true, so as a condition it never blocks.
 * The remaining members do nothing.
 */
#nullable enable

using Melvilia.Forgotten;
using Forgotten.EventSystem;
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class LogActionCondition : IAction, ICondition
    {
        [SerializeField]
        private string? message;
        public void Setup() { }
        public void Teardown() { }

        public void Undo() { }
        
        public bool Skip { get; set; }

        public bool IsSatisfied()
        {
            Debug.Log("LogActionCondition Condition: " + message);
            return true;
        }

        public bool Satisfied { get; set; }
        public void ResetCondition() { }
        public void Execute()
        {
            Debug.Log("LogActionCondition Action: " + message);
        }
    }
}
