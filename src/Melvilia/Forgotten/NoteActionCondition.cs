/*
 * Implements both IAction and ICondition with no behaviour: every method body is empty, and it
 * only stores a serialized note string.
 */
using Forgotten.EventSystem;
using UnityEngine;

namespace Melvilia.Forgotten {
    public class NoteActionCondition : IAction, ICondition {
        [SerializeField] private string note;

        public void Setup() {
        }

        public void Teardown() {
        }

        public void Undo() {
        }

        public bool Skip { get; set; }
        
        /// <summary>
        /// Returns true regardless of the Satisfied property.
        /// </summary>
        public bool IsSatisfied() {
            return true;
        }

        public bool Satisfied { get; set; }
        public void ResetCondition() {
        }

        public void Execute() {
        }
    }
}
