/*
 * Serializable holders for a fixed bool and a fixed int set in the inspector, usable wherever an
 * IBoolValue or IIntegerValue expression is expected. The int holder orders itself against any
 * integer expression by comparing values.
 */
using System;
using Forgotten.Expressions;
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten.DataBankSystem
{
    [Serializable]
    public class ConstantBool : IBoolValue
    {
        [NotNull] [field: SerializeField]
        public bool Value { get; set; }
        public bool Equals(bool other) { return Value == other; }
    }
    
    [Serializable]
    public class ConstantInteger : IIntegerValue
    {
        [NotNull] [field: SerializeField]
        public int Value { get; set; }
        public bool Equals(int other) { return Value == other; }
        public int CompareTo(IIntegerValue other) { return Value.CompareTo(other.Value); }
    }
}
