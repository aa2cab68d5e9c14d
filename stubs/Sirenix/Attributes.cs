// Stand-in for Odin Inspector's attributes (Sirenix.OdinInspector): editor markers without effect at runtime.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ShowIfAttribute : Attribute
    {
        /// <summary>
        /// The condition and value are discarded here, while Odin's attribute keeps them for its
        /// inspector.
        /// </summary>
        public ShowIfAttribute(string condition) { }
        public ShowIfAttribute(string condition, object optionalValue) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ValueDropdownAttribute : Attribute { public ValueDropdownAttribute(string valuesGetter) { } }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RequiredAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class SuffixLabelAttribute : Attribute { public SuffixLabelAttribute(string label) { } }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class ValidateInputAttribute : Attribute { public ValidateInputAttribute(string condition, string defaultMessage = null) { } }

    public struct ValueDropdownItem
    {
        public string Text;
        public object Value;

        public ValueDropdownItem(string text, object value)
        {
            Text = text;
            Value = value;
        }
    }
}
