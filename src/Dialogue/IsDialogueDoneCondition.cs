/*
 * An event condition that holds only once the referenced dialogue instance has reached the Done
 * state.
 */
using Forgotten.EventSystem;
using UnityEngine;

namespace Dialogue {
    [System.Serializable]
    public class IsDialogueDoneCondition : ConditionBase {
        [SerializeField]
        private DialogueInstance dialogueInstance;

        public override bool IsSatisfied() {
            return dialogueInstance.CurrentState == DialogueState.Done;
        }
    }
}
