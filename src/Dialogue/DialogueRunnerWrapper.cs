/*
 * Adapts Yarn's DialogueRunner to IDialogueRunner, passing scripts, start nodes and the completion
 * event straight through, and lets the text language be set by name.
 */
using Chinchillada.Foundation;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;
using Yarn.Unity;

namespace Dialogue 
{
    public class DialogueRunnerWrapper : ChinchilladaBehaviour, IDialogueRunner 
    {
        [SerializeField, FindComponent(SearchStrategy.Self)]
        private DialogueRunner dialogueRunner;
        
        /// <summary>
        /// Returns the runner's own event, so listeners added here go directly onto it.
        /// </summary>
        public UnityEvent OnDialogueComplete => dialogueRunner.onDialogueComplete;

        public void Add(YarnProgram dialogueProgram) {
            dialogueRunner.Add(dialogueProgram);
        }

        public void StartDialogue(string nodeName) {
            dialogueRunner.StartDialogue(nodeName);
        }
        
        [UsedImplicitly]
        public void SetLanguage(string language)
        {
            dialogueRunner.textLanguage = language;
        }
    }
}
