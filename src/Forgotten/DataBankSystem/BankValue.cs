/*
 * Defines the data bank's stored values: assets holding an int, a bool or a string, and plain
 * constant holders, each with a Value and an Equals against a raw value. The extension maps each
 * BankValueType to the expression interface used for arithmetic. The int and bool assets convert
 * implicitly to their raw types, so they can be read wherever an int or bool is expected.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.Expressions;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten.DataBankSystem
{
    public enum BankValueType
    {
        Bool,
        Integer
    }

    public static class BankValueTypeExtensions
    {
        public static Type GetArithmeticType(this BankValueType valueType)
        {
            switch (valueType)
            {
                case BankValueType.Bool:    return typeof(IBoolValue);
                case BankValueType.Integer: return typeof(IIntegerValue);
            }

            // Values outside the two enum members fall through the switch and end here, for
            // example a cast such as (BankValueType)5.
            throw new ArgumentOutOfRangeException(nameof(valueType), valueType, null);
        }
    }

    [CreateAssetMenu(menuName = "Scrobs/DataBank/BankInt")]
    public class BankInteger : SharedInt, IIntegerValue, IBankValue<int>
    {
        public bool Equals(int other) { return Value == other; }
        /// <summary>
        /// Orders by the held integers, so a bank holding 3 compared with a constant holding 7
        /// gives a negative result.
        /// </summary>
        public int CompareTo(IIntegerValue other) { return Value.CompareTo(other.Value); }

        [NotNull]
        public override string ToString() { return $"{base.ToString()} {Value}"; }
        
        /// <summary>
        /// Adds in place through the Value setter, so a negative amount subtracts.
        /// </summary>
        public void Add(int amount) { Value += amount; }

        public void Set(int value) { Value = value; }

        public static implicit operator int(BankInteger b) { return b.Value; }
    }

    [CreateAssetMenu(menuName = "Scrobs/DataBank/BankBool")]
    public class BankBool : SharedBool, IBoolValue, IBankValue<bool>
    {
        public bool Equals(bool other)          { return Value == other; }
        public override string ToString() { return $"{base.ToString()} {Value}"; }

        public void SetTo(bool value)              { Value = value; }

        public static implicit operator bool(BankBool b) { return b.Value; }
    }

    [CreateAssetMenu(menuName = "Scrobs/DataBank/BankString")]
    public class BankString : SharedVariable<string>, IStringValue, IBankValue<string>
    {
        public bool Equals(string other) { return Value == other; }
    }

    public class ConstantString : IStringValue
    {
        public string Value { get; set; }
        public bool   Equals(string other) { return Value == other; }
    }
}
