// Stand-in for Yarn Spinner v1's YarnProgram asset: nodes and a base string table read from a small subset of Yarn text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Yarn;

public class YarnProgram : ScriptableObject
{
    internal readonly List<Node> Nodes = new List<Node>();
    internal readonly Dictionary<string, string> Strings = new Dictionary<string, string>();

    /// <summary>Reads nodes of `title: Name`, `---`, body, `===`. A body holds lines, `<<commands>>` and `-> option`
    /// groups whose indented statements run when chosen. `// comments` and blank lines are skipped.</summary>
    internal static YarnProgram Parse(string name, string yarnText)
    {
        // Read from text at call time, unlike Yarn Spinner v1, whose YarnProgram is compiled when
        // the .yarn file is imported.
        var program = CreateInstance<YarnProgram>();
        program.name = name;
        var reader = new Reader(program);
        string title = null;
        List<(int, string)> lines = null;
        foreach (var raw in yarnText.Replace("\r\n", "\n").Split('\n'))
        {
            var trimmed = raw.Trim();
            if (lines == null)
            {
                if (trimmed.StartsWith("title:")) title = trimmed.Substring(6).Trim();
                else if (trimmed == "---") lines = new List<(int, string)>();
            }
            else if (trimmed == "===")
            {
                if (string.IsNullOrEmpty(title)) throw new FormatException($"{name}: a node has no title");
                reader.ReadNode(title, lines);
                title = null;
                lines = null;
            }
            else if (trimmed.Length > 0 && !trimmed.StartsWith("//"))
            {
                lines.Add((raw.Replace("\t", "    ").TakeWhile(c => c == ' ').Count(), trimmed));
            }
        }
        if (lines != null) throw new FormatException($"{name}: node {title} has no closing ===");
        return program;
    }

    private sealed class Reader
    {
        private readonly YarnProgram program;
        private List<(int indent, string text)> body;
        private int position, lineCount;
        private string nodeTitle;

        internal Reader(YarnProgram program) => this.program = program;

        internal void ReadNode(string title, List<(int, string)> lines)
        {
            nodeTitle = title;
            body = lines;
            position = 0;
            program.Nodes.Add(new Node { Title = title, Body = ReadBlock(-1) });
        }

        private List<Statement> ReadBlock(int parentIndent)
        {
            var block = new List<Statement>();
            while (position < body.Count && body[position].indent > parentIndent)
            {
                var (indent, text) = body[position];
                if (!text.StartsWith("->"))
                {
                    block.Add(ReadStatement(text));
                    position++;
                    continue;
                }
                var group = new Statement { Kind = StatementKind.Options };
                while (position < body.Count && body[position].indent == indent && body[position].text.StartsWith("->"))
                {
                    var option = new Statement { Kind = StatementKind.Option, Value = AddString(body[position].text.Substring(2).Trim()) };
                    position++;
                    option.Body.AddRange(ReadBlock(indent));
                    group.Body.Add(option);
                }
                block.Add(group);
            }
            return block;
        }

        private Statement ReadStatement(string text)
        {
            // Any other <<...>> text, such as <<if>> or <<set>>, reaches the runner as a command,
            // and [[links]] or #line tags stay in a line's text, unlike Yarn Spinner, which
            // compiles them.
            if (text.StartsWith("<<") && text.EndsWith(">>"))
                return new Statement { Kind = StatementKind.Command, Value = text.Substring(2, text.Length - 4).Trim() };
            return new Statement { Kind = StatementKind.Line, Value = AddString(text) };
        }

        /// <summary>Puts a line's text in the string table under a made-up ID.</summary>
        private string AddString(string text)
        {
            var id = $"line:{program.name}-{nodeTitle}-{lineCount++}";
            program.Strings[id] = text;
            return id;
        }
    }
}
