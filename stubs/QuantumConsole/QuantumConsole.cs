// Stand-in for Quantum Console (QFSW.QC): the console's open and close events, and running a typed command line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace QFSW.QC
{
    public class QuantumConsole : MonoBehaviour
    {
        public static QuantumConsole Instance { get; private set; }

        public event Action OnActivate;
        public event Action OnDeactivate;

        private void Awake()
        {
            if (Instance == null) Instance = this;
        }

        /// <summary>
        /// Raises OnActivate and nothing else: no console panel opens and shouldFocus is ignored,
        /// unlike Quantum Console, which shows its UI and can focus the input field.
        /// </summary>
        public void Activate(bool shouldFocus = true) => OnActivate?.Invoke();

        /// <summary>
        /// Raises OnDeactivate only; no console panel is hidden here.
        /// </summary>
        public void Deactivate() => OnDeactivate?.Invoke();
    }

    /// <summary>Finds [Command] methods (named by their class's prefix and their own name) and runs one from a typed line,
    /// its arguments given as strings. An instance command runs on the first live object of its type, as the console's
    /// default target does.</summary>
    internal static class CommandRunner
    {
        internal static string Run(string line)
        {
            var tokens = Tokenize(line);
            if (tokens.Count == 0) return "";
            var name = tokens[0];
            var args = tokens.Skip(1).ToArray();
            var named = Commands().Where(c => c.name == name).ToList();
            if (named.Count == 0) return $"No command found with the name '{name}'";
            var method = named.Select(c => c.method).FirstOrDefault(m => m.GetParameters().Length == args.Length);
            if (method == null) return $"No overload of '{name}' takes {args.Length} arguments";

            object target = null;
            if (!method.IsStatic)
            {
                target = Engine.FindObjects<UnityEngine.Object>(false).FirstOrDefault(o => method.DeclaringType.IsInstanceOfType(o));
                if (target == null) return $"Could not find an object of type {method.DeclaringType.Name} to run '{name}' on";
            }

            var output = new StringBuilder();
            Application.LogCallback capture = (text, stack, type) => output.AppendLine(text);
            Application.logMessageReceived += capture;
            try
            {
                var result = method.Invoke(target, args);
                if (method.ReturnType != typeof(void) && result != null) output.AppendLine(result.ToString());
            }
            catch (TargetInvocationException e)
            {
                output.AppendLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
            finally
            {
                Application.logMessageReceived -= capture;
            }
            return output.ToString().TrimEnd();
        }

        private static IEnumerable<(string name, MethodInfo method)> Commands()
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            var stubs = typeof(CommandRunner).Assembly;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != stubs && assembly.GetReferencedAssemblies().All(a => a.Name != stubs.GetName().Name)) continue;
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types)
                foreach (var method in type.GetMethods(flags))
                if (method.IsDefined(typeof(CommandAttribute)))
                    yield return (Prefix(type) + method.Name, method);
            }
        }

        private static string Prefix(Type type) =>
            string.Concat(type.GetCustomAttributes<CommandPrefixAttribute>().Select(p => p.Prefix ?? type.Name));

        /// <summary>Splits on spaces; "quoted text" is one argument.</summary>
        private static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            var quoted = false;
            foreach (var c in line.Trim())
            {
                if (c == '"') quoted = !quoted;
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (current.Length > 0) tokens.Add(current.ToString());
                    current.Clear();
                }
                else current.Append(c);
            }
            if (current.Length > 0) tokens.Add(current.ToString());
            return tokens;
        }
    }
}
