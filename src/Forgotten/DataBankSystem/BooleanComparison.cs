/*
 * Compares two bool expressions and stores in a bank bool whether they are equal or unequal. It
 * remembers the bank's prior value so UndoOperation can put it back.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.Expressions;
using JetBrains.Annotations;
using QFSW.QC;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten.DataBankSystem
{
    [Serializable]
    public class BooleanComparison : IOperation
    {
        [SerializeField]
        public BooleanComparisonOperator @operator;

        [OdinSerialize, NotNull]
        public IBoolValue a;

        [OdinSerialize, NotNull]
        public IBoolValue b;

        [SerializeField, NotNull]
        public BankBool destination;

        public bool previousValue;

        public void Operate()
        {
            previousValue = destination.Value;

            // bool.CompareTo gives 0 when both sides match and a non-zero value otherwise, with
            // false ordering before true. Only whether c is zero matters here.
            var c = a.Value.CompareTo(b.Value);

            switch (@operator)
            {
                case BooleanComparisonOperator.Equal:    destination.Value = c == 0; break;
                case BooleanComparisonOperator.NotEqual: destination.Value = c != 0; break;
                default:
                    Debug.LogError($"Unknown comparison operator!");
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void UndoOperation() { destination.Value = previousValue; }
    }
}
