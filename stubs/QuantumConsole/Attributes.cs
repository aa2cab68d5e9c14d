// Stand-in for Quantum Console's command attributes (QFSW.QC).
using System;

namespace QFSW.QC
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandDescriptionAttribute : Attribute
    {
        /// <summary>
        /// The description is dropped here, whereas Quantum Console keeps it and shows it in its
        /// command help.
        /// </summary>
        public CommandDescriptionAttribute(string description)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class CommandParameterDescriptionAttribute : Attribute
    {
        public CommandParameterDescriptionAttribute(string description)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class CommandPrefixAttribute : Attribute
    {
        public readonly string Prefix;

        public CommandPrefixAttribute(string prefixName = null) => Prefix = prefixName;
    }
}
