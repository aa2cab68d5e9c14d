/*
 * Resets the configured condition when executed. Undo is inherited unchanged, so undoing does
 * nothing.
 */
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
    public class ResetConditionAction : ActionBase
    {
        [SerializeField] private ICondition condition;

        public override void Execute() { condition.ResetCondition(); }
    }
}
