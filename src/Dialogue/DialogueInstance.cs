/*
 * Tracks one Yarn script's lifecycle on a runner. RunDialogue adds the script to the runner once,
 * replaces any earlier completion listener, hands the canvas profile to the dispatcher, marks the
 * instance Running and starts at the configured node. When the runner reports completion, the
 * listener detaches and the state becomes Done, which conditions can read.
 */
using Chinchillada.Foundation;
using Coroutines;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

public enum DialogueState {
    NotStarted,
    Running,
    Done
}

namespace Dialogue {
    public class DialogueInstance : ChinchilladaBehaviour {
        [SerializeField]
        private YarnProgram dialogueScript;
        
        [SerializeField]
        private string startNode = "Start";
        
        [OdinSerialize, FindComponent(SearchStrategy.Root)]
        private DialogueUIDispatch uiDispatch;

        private DialogueState currentState = DialogueState.NotStarted;
        
        public DialogueState CurrentState {
            get => currentState;
            set => currentState = value;
        }
        
        private bool isDialogueAdded;
        
        private OneTimeListener completionSubscriber;

        public void RunDialogue(IDialogueRunner runner, ICanvasProfile canvasProfile) {
            EnsureDialogue(runner);
            Subscribe(runner);
            // The profile is assigned before StartDialogue so the dispatcher already knows its
            // canvases when the first line arrives.
            uiDispatch.Profile = canvasProfile;
            currentState = DialogueState.Running;
            runner.StartDialogue(startNode);
        }

        private void OnDialogueCompleted() {
            completionSubscriber.Unsubscribe();
            currentState = DialogueState.Done;
        }

        private void EnsureDialogue(IDialogueRunner runner) {
            // The flag keeps a second run from adding the same script to the runner again.
            if (isDialogueAdded) {
                return;
            }
            runner.Add(dialogueScript);
            isDialogueAdded = true;
        }

        private void Subscribe(IDialogueRunner runner) {
            completionSubscriber?.Unsubscribe();
            completionSubscriber = OneTimeListener.Create(
                runner.OnDialogueComplete,
                OnDialogueCompleted);
        }

        private void OnDisable() {
            completionSubscriber?.Unsubscribe();
        }
    }
}
