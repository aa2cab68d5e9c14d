/*
 * An asset that stands in for a scene runner: each IDialogueRunner member forwards to the object
 * held by the ReferenceAsset base, so assets can start dialogues without a scene link.
 */
using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.Events;

namespace Dialogue 
{
    [CreateAssetMenu(menuName = "Scrobs/References/Dialogue Runner")]
    public class DialogueRunnerReference : ReferenceAsset<IDialogueRunner>, IDialogueRunner {
        public UnityEvent OnDialogueComplete => Reference.OnDialogueComplete;

        public void Add(YarnProgram dialogueProgram) {
            Reference.Add(dialogueProgram);
        }

        public void StartDialogue(string nodeName) {
            Reference.StartDialogue(nodeName);
        }
    }
}
