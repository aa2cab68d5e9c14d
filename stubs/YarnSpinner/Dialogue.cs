// Stand-in for Yarn Spinner v1's core (namespace Yarn): Line, OptionSet, Command and the Dialogue that runs nodes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Yarn
{
    public struct Line
    {
        public Line(string id) => ID = id;

        public string ID { get; }
    }

    public struct OptionSet
    {
        public OptionSet(Option[] options) => Options = options;

        public Option[] Options { get; }

        public struct Option
        {
            public Option(Line line, int id)
            {
                Line = line;
                ID = id;
            }

            public Line Line { get; }
            public int ID { get; }
        }
    }

    public struct Command
    {
        public Command(string text) => Text = text;

        public string Text { get; }
    }

    internal enum StatementKind { Line, Command, Options, Option }

    /// <summary>One statement of a node body; an Options group holds Option statements, each with its own Body.</summary>
    internal sealed class Statement
    {
        internal StatementKind Kind;
        internal string Value;
        internal List<Statement> Body = new List<Statement>();
    }

    internal sealed class Node
    {
        internal string Title;
        internal List<Statement> Body = new List<Statement>();
    }

    /// <summary>Runs the nodes it was given, one statement at a time, until a handler pauses it, options wait
    /// for a choice, or the dialogue ends.</summary>
    public class Dialogue
    {
        public enum HandlerExecutionType { PauseExecution, ContinueExecution }

        private enum State { Stopped, Ready, Running, Paused, WaitingOnOption }

        private sealed class Frame
        {
            internal List<Statement> Block;
            internal int Next;
        }

        internal Func<Line, HandlerExecutionType> LineHandler;
        internal Action<OptionSet> OptionsHandler;
        internal Func<Command, HandlerExecutionType> CommandHandler;
        internal Action<string> NodeStartHandler;
        internal Action DialogueCompleteHandler;

        private readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();
        private readonly Stack<Frame> frames = new Stack<Frame>();
        private List<Statement> offered;
        private State state;
        private bool looping, resumed;

        internal void AddNodes(IEnumerable<Node> added)
        {
            var list = added.ToList();
            foreach (var node in list.Where(node => nodes.ContainsKey(node.Title)))
                throw new InvalidOperationException($"A node named {node.Title} has already been added");
            foreach (var node in list) nodes.Add(node.Title, node);
        }

        internal bool NodeExists(string nodeName) => nodeName != null && nodes.ContainsKey(nodeName);

        public void Stop()
        {
            state = State.Stopped;
            frames.Clear();
            offered = null;
        }

        internal bool SetNode(string nodeName)
        {
            if (!NodeExists(nodeName))
            {
                Debug.LogError($"No node named {nodeName}");
                Stop();
                return false;
            }
            frames.Clear();
            offered = null;
            frames.Push(new Frame { Block = nodes[nodeName].Body });
            if (state != State.Running) state = State.Ready;
            NodeStartHandler?.Invoke(nodeName);
            return true;
        }

        internal void SetSelectedOption(int id)
        {
            // A call with no option waiting or with a bad ID only logs here, while Yarn Spinner v1
            // throws: a DialogueException when nothing waits, an ArgumentOutOfRangeException for
            // an ID out of range.
            if (state != State.WaitingOnOption || offered == null || id < 0 || id >= offered.Count)
            {
                Debug.LogError($"Option {id} can't be selected: no such option is waiting");
                return;
            }
            var choice = offered[id];
            offered = null;
            state = State.Ready;
            frames.Push(new Frame { Block = choice.Body });
        }

        /// <summary>Runs on; called from inside a handler, it only tells the running loop to go on.</summary>
        internal void Continue()
        {
            if (state == State.Stopped || state == State.WaitingOnOption) return;
            state = State.Running;
            if (looping)
            {
                resumed = true;
                return;
            }
            looping = true;
            try
            {
                while (state == State.Running) Step();
            }
            finally
            {
                looping = false;
            }
        }

        private void Step()
        {
            if (frames.Count == 0)
            {
                // Ending calls only the dialogue-complete handler; Yarn Spinner v1 also reports
                // each finished node through a node-complete handler.
                End();
                return;
            }
            var frame = frames.Peek();
            if (frame.Next >= frame.Block.Count)
            {
                frames.Pop();
                return;
            }
            var statement = frame.Block[frame.Next++];
            // Only lines, commands and option groups run; Yarn Spinner's jumps, conditionals and
            // variables have no statement kind here.
            switch (statement.Kind)
            {
                case StatementKind.Line:
                    resumed = false;
                    PauseIf(LineHandler(new Line(statement.Value)));
                    break;
                case StatementKind.Command:
                    resumed = false;
                    PauseIf(CommandHandler(new Command(statement.Value)));
                    break;
                case StatementKind.Options:
                    Offer(statement.Body);
                    break;
            }
        }

        private void PauseIf(HandlerExecutionType result)
        {
            if (state == State.Running && result == HandlerExecutionType.PauseExecution && !resumed) state = State.Paused;
        }

        private void Offer(List<Statement> choices)
        {
            offered = choices;
            state = State.WaitingOnOption;
            var options = choices.Select((choice, index) => new OptionSet.Option(new Line(choice.Value), index));
            OptionsHandler(new OptionSet(options.ToArray()));
        }

        private void End()
        {
            Stop();
            DialogueCompleteHandler?.Invoke();
        }
    }
}
