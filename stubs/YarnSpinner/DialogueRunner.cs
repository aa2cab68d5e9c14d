// Stand-in for Yarn Spinner v1's DialogueRunner: runs YarnPrograms through a DialogueUIBehaviour and dispatches commands.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

namespace Yarn.Unity
{
    public class DialogueRunner : MonoBehaviour, ILineLocalisationProvider
    {
        public delegate void CommandHandler(string[] parameters);

        [Serializable]
        public class StringUnityEvent : UnityEvent<string>
        {
        }

        /// <summary>
        /// Never read in this stub; in Yarn Spinner v1 it chooses which localised string table is
        /// loaded, while here Add always takes the program's one table.
        /// </summary>
        public string textLanguage;
        public DialogueUIBehaviour dialogueUI;
        public string startNode = "Start";
        public bool startAutomatically = true;
        public StringUnityEvent onNodeStart = new StringUnityEvent();
        /// <summary>
        /// No onNodeComplete event or variable storage exists here, though Yarn Spinner v1's runner
        /// has both.
        /// </summary>
        public UnityEvent onDialogueComplete = new UnityEvent();

        private readonly Dictionary<string, string> strings = new Dictionary<string, string>();
        private readonly Dictionary<string, CommandHandler> commandHandlers = new Dictionary<string, CommandHandler>();
        private Dialogue dialogue;

        public Dialogue Dialogue => dialogue ??= new Dialogue
        {
            LineHandler = line => dialogueUI.RunLine(line, this, ContinueDialogue),
            OptionsHandler = options => dialogueUI.RunOptions(options, this, SelectOption),
            CommandHandler = HandleCommand,
            NodeStartHandler = node => onNodeStart?.Invoke(node),
            DialogueCompleteHandler = HandleDialogueComplete,
        };

        private void Start()
        {
            if (startAutomatically) StartDialogue(startNode);
        }

        /// <summary>Adds the program's nodes and strings; a node name added twice throws.</summary>
        public void Add(YarnProgram scriptToLoad)
        {
            Dialogue.AddNodes(scriptToLoad.Nodes);
            foreach (var entry in scriptToLoad.Strings) strings[entry.Key] = entry.Value;
        }

        public void StartDialogue(string startNode)
        {
            if (dialogueUI == null)
            {
                Debug.LogError("DialogueRunner has no dialogue UI", this);
                return;
            }
            StopAllCoroutines();
            dialogueUI.StopAllCoroutines();
            dialogueUI.DialogueStarted();
            if (Dialogue.SetNode(startNode)) ContinueDialogue();
        }

        /// <summary>
        /// Only the non-blocking handler form exists here; Yarn Spinner v1 also takes handlers with
        /// a completion callback that hold the dialogue until it is called.
        /// </summary>
        public void AddCommandHandler(string commandName, CommandHandler handler)
        {
            if (commandHandlers.ContainsKey(commandName))
            {
                Debug.LogError($"Cannot add a command handler for {commandName}: one already exists");
                return;
            }
            commandHandlers.Add(commandName, handler);
        }

        public void RemoveCommandHandler(string commandName) => commandHandlers.Remove(commandName);

        public string GetLocalisedTextForLine(Line line)
        {
            if (line.ID != null && strings.TryGetValue(line.ID, out var text)) return text;
            Debug.LogWarning($"No text for line {line.ID}", this);
            return null;
        }

        private void ContinueDialogue() => Dialogue.Continue();

        private void SelectOption(int optionID)
        {
            Dialogue.SetSelectedOption(optionID);
            ContinueDialogue();
        }

        private void HandleDialogueComplete()
        {
            dialogueUI.DialogueComplete();
            onDialogueComplete?.Invoke();
        }

        /// <summary>A registered handler first, then the built-in wait, then [YarnCommand] methods on the GameObject
        /// named by the first argument, else the UI's RunCommand.</summary>
        private Dialogue.HandlerExecutionType HandleCommand(Command command)
        {
            var words = SplitCommandText(command.Text);
            if (words.Length == 0) return Dialogue.HandlerExecutionType.ContinueExecution;
            if (commandHandlers.TryGetValue(words[0], out var handler))
            {
                handler(words.Skip(1).ToArray());
                return Dialogue.HandlerExecutionType.ContinueExecution;
            }
            if (words[0] == "wait")
            {
                if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                {
                    StartCoroutine(Wait(seconds));
                    return Dialogue.HandlerExecutionType.PauseExecution;
                }
                Debug.LogError($"<<wait>> needs one number of seconds: <<{command.Text}>>", this);
                return Dialogue.HandlerExecutionType.ContinueExecution;
            }
            if (DispatchCommandToGameObject(words)) return Dialogue.HandlerExecutionType.ContinueExecution;
            return dialogueUI.RunCommand(command, ContinueDialogue);
        }

        private IEnumerator Wait(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            ContinueDialogue();
        }

        /// <summary>Calls each [YarnCommand(words[0])] method of the named object's behaviours that takes either one
        /// string[] or exactly as many strings as there are arguments.</summary>
        private bool DispatchCommandToGameObject(string[] words)
        {
            if (words.Length < 2) return false;
            var target = GameObject.Find(words[1]);
            if (target == null) return false;
            var arguments = words.Skip(2).ToArray();
            var errors = new List<string>();
            var called = 0;
            foreach (var behaviour in target.GetComponents<MonoBehaviour>())
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                foreach (var method in behaviour.GetType().GetMethods(flags))
                {
                    if (method.GetCustomAttribute<YarnCommandAttribute>(true)?.CommandString != words[0]) continue;
                    var parameters = method.GetParameters();
                    object[] values;
                    if (parameters.Length == 1 && parameters[0].ParameterType == typeof(string[]))
                        values = new object[] { arguments };
                    else if (parameters.Length == arguments.Length && parameters.All(p => p.ParameterType == typeof(string)))
                        values = arguments.Cast<object>().ToArray();
                    else
                    {
                        var signature = string.Join(", ", parameters.Select(p => p.ParameterType.Name));
                        errors.Add($"<<{words[0]}>> with {arguments.Length} arguments does not fit {behaviour.GetType().Name}.{method.Name}({signature}): Yarn commands pass strings only");
                        continue;
                    }
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, values, null);
                    called++;
                }
            }
            if (called == 0) errors.ForEach(error => Debug.LogError(error, target));
            return called > 0;
        }

        /// <summary>Splits on white space; "double quotes" keep a spaced argument together.</summary>
        private static string[] SplitCommandText(string text)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            var quoted = false;
            var any = false;
            foreach (var c in text)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any) words.Add(word.ToString());
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            if (any) words.Add(word.ToString());
            return words.ToArray();
        }
    }
}
