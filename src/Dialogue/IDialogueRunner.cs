/*
 * Minimal runner contract: add a script, start at a node, observe completion.
 */
using JetBrains.Annotations;
using UnityEngine.Events;

namespace Dialogue 
{
    public interface IDialogueRunner 
    {
        void Add(YarnProgram dialogueProgram);

        void StartDialogue(string nodeName);

        UnityEvent OnDialogueComplete { get; }
    }
}
