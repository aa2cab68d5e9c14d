/*
 * Action that calls Push with itself on each listed input on Execute and Pop with itself on Undo,
 * so each Undo pairs with an Execute.
 */
using System;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class DisableInputAction : ActionBase
    {
        [SerializeField]
        private InputSo[] actions;
        
        public override void Execute()
        {
            foreach (var action in actions)
            {
                action.Push(this);
            }
        }

        public override void Undo()
        {
            foreach (var action in actions)
            {
                action.Pop(this);
            }
        }
    }
}
