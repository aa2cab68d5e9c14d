// Stand-in for Yarn Spinner v1's YarnProgram asset: nodes and a base string table read from a small subset of Yarn text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Yarn;

public class YarnProgram : ScriptableObject
{
    internal readonly List<Node> Nodes = new List<Node>();
    internal readonly Dictionary<string, string> Strings = new Dictionary<string, string>();

    /// <summary>Reads nodes of `title: Name`, `---`, body, `===`. A body holds lines, `-> option` groups whose
    /// indented (or inline) statements run when chosen, `[[text|Node]]` links offered at the node's end,
    /// `[[Node]]`, `<<jump Node>>`, `<<stop>>` and other `<<commands>>`. `// comments` and blank lines are skipped.</summary>
    internal static YarnProgram Parse(string name, string yarnText)
    {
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
        private static readonly Regex Tags = new Regex(@"(\s+#\S+)+\s*$");
        private static readonly Regex LineTag = new Regex(@"#(line:\S+)");
        private static readonly Regex Inline = new Regex(@"<<(.*?)>>");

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
                    var optionText = body[position].text.Substring(2);
                    position++;
                    var option = new Statement { Kind = StatementKind.Option };
                    foreach (Match command in Inline.Matches(optionText)) option.Body.Add(ReadStatement(command.Value));
                    option.Value = AddString(Inline.Replace(optionText, "").Trim());
                    option.Body.AddRange(ReadBlock(indent));
                    group.Body.Add(option);
                }
                block.Add(group);
            }
            return block;
        }

        private Statement ReadStatement(string text)
        {
            if (text.StartsWith("<<") && text.EndsWith(">>"))
            {
                var command = text.Substring(2, text.Length - 4).Trim();
                if (command == "stop") return new Statement { Kind = StatementKind.Stop };
                if (command.StartsWith("jump ")) return new Statement { Kind = StatementKind.Jump, Value = command.Substring(5).Trim() };
                return new Statement { Kind = StatementKind.Command, Value = command };
            }
            if (text.StartsWith("[[") && text.EndsWith("]]"))
            {
                var link = text.Substring(2, text.Length - 4);
                var bar = link.LastIndexOf('|');
                if (bar < 0) return new Statement { Kind = StatementKind.Jump, Value = link.Trim() };
                return new Statement { Kind = StatementKind.Link, Value = AddString(link.Substring(0, bar).Trim()), Target = link.Substring(bar + 1).Trim() };
            }
            return new Statement { Kind = StatementKind.Line, Value = AddString(text) };
        }

        /// <summary>Puts a line's text in the string table under its `#line:` tag, else under a made-up ID.</summary>
        private string AddString(string text)
        {
            var tags = Tags.Match(text);
            var tag = tags.Success ? LineTag.Match(tags.Value) : Match.Empty;
            var id = tag.Success ? tag.Groups[1].Value : $"line:{program.name}-{nodeTitle}-{lineCount++}";
            program.Strings[id] = tags.Success ? text.Substring(0, tags.Index).Trim() : text;
            return id;
        }
    }
}
