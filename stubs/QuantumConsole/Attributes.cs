// Stand-in for Quantum Console's command attributes (QFSW.QC).
using System;

namespace QFSW.QC
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandAttribute : Attribute
    {
        public readonly string Alias;
        public readonly string Description;

        public CommandAttribute()
        {
        }

        public CommandAttribute(string aliasOverride, string description = "")
        {
            Alias = aliasOverride;
            Description = description;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandDescriptionAttribute : Attribute
    {
        public readonly string Description;

        public CommandDescriptionAttribute(string description) => Description = description;
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class CommandParameterDescriptionAttribute : Attribute
    {
        public readonly string Description;

        public CommandParameterDescriptionAttribute(string description) => Description = description;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true)]
    public sealed class CommandPrefixAttribute : Attribute
    {
        public readonly string Prefix;

        public CommandPrefixAttribute(string prefixName = null) => Prefix = prefixName;
    }
}
