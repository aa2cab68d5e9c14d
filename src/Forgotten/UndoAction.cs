/*
 * When executed, this action calls Undo on one serialized IUndoable.
 */
using System;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using Sirenix.Serialization;
using UnityEngine;

namespace Forgotten
{
    [PublicAPI]
    [Serializable]
    public class UndoAction : ActionBase
    {
        [OdinSerialize]
        private IUndoable undoable;

        public override void Execute()
        {
            undoable.Undo();
        }
    }
}
