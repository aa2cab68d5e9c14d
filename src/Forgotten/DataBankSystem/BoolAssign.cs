/*
 * Copies a bool expression's current value into a bank bool as an undoable operation. Operate
 * records the destination's value before overwriting it, and UndoOperation writes that recorded
 * value back, so undo only restores correctly after an Operate.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.Expressions;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using QFSW.QC;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten.DataBankSystem
{
    [Serializable]
    public class BoolAssign : IOperation
    {
        [OdinSerialize, NotNull]
        private IBoolValue value;

        [SerializeField, NotNull]
        private BankBool destination;

        private bool previousValue;

        public void Operate()
        {
            previousValue     = destination.Value;
            destination.Value = value.Value;
        }

        public void UndoOperation() { destination.Value = previousValue; }
    }
}
