// Stand-in for Yarn Spinner v1's Unity UI contract: DialogueUIBehaviour, ILineLocalisationProvider and [YarnCommand].
using System;
using UnityEngine;

namespace Yarn.Unity
{
    public interface ILineLocalisationProvider
    {
        string GetLocalisedTextForLine(Line line);
    }

    /// <summary>Shows what the DialogueRunner sends. A handler returning PauseExecution holds the dialogue until
    /// its callback is called; options always wait for onOptionSelected(option ID).</summary>
    public abstract class DialogueUIBehaviour : MonoBehaviour
    {
        public virtual void DialogueStarted()
        {
        }

        public abstract Dialogue.HandlerExecutionType RunLine(Line line, ILineLocalisationProvider localisationProvider, Action onLineComplete);

        public abstract void RunOptions(OptionSet optionSet, ILineLocalisationProvider localisationProvider, Action<int> onOptionSelected);

        public abstract Dialogue.HandlerExecutionType RunCommand(Command command, Action onCommandComplete);

        public virtual void DialogueComplete()
        {
        }
    }

    /// <summary>Marks a method as the Yarn command `&lt;&lt;name ObjectName args&gt;&gt;` on the GameObject of that name.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class YarnCommandAttribute : Attribute
    {
        public YarnCommandAttribute(string commandString) => CommandString = commandString;

        public string CommandString { get; set; }
    }
}
