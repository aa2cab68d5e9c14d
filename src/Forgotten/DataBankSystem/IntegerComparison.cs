/*
 * Compares two integer expressions with one of six operators and writes the bool result into a
 * bank bool, keeping the bank's previous value for UndoOperation. The comparison runs once through
 * CompareTo, and each operator only tests the sign of that result.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.Expressions;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten.DataBankSystem
{
    [Serializable]
    public class IntegerComparison : IOperation
    {
        public ArithmeticComparisonOperator @operator;

        [field: OdinSerialize]
        public IIntegerValue A { get; set; }

        [field: OdinSerialize]
        public IIntegerValue B { get; set; }

        [field: SerializeField]
        public BankBool Destination { get; set; }

        public bool PreviousValue { get; set; }

        public void Operate()
        {
            PreviousValue = Destination.Value;

            // c is negative, zero or positive. For example, A = 2 and B = 5 gives a negative c, so
            // Less, LessOrEqual and NotEqual store true and the other three store false.
            var c = A.CompareTo(B);

            switch (@operator)
            {
                case ArithmeticComparisonOperator.Equal:          Destination.Value = c == 0; break;
                case ArithmeticComparisonOperator.NotEqual:       Destination.Value = c != 0; break;
                case ArithmeticComparisonOperator.Less:           Destination.Value = c < 0;  break;
                case ArithmeticComparisonOperator.Greater:        Destination.Value = c > 0;  break;
                case ArithmeticComparisonOperator.LessOrEqual:    Destination.Value = c <= 0; break;
                case ArithmeticComparisonOperator.GreaterOrEqual: Destination.Value = c >= 0; break;
                default:
                    Debug.LogError("Unknown comparison operator!");
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void UndoOperation() { Destination.Value = PreviousValue; }
    }
}
