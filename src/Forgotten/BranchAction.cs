/*
 * Composite action that checks a condition on each Execute and runs one of two actions, while
 * forwarding Setup and Teardown to the condition and to both actions.
 */
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using Sirenix.Serialization;

namespace Forgotten
{
    public class BranchAction : ActionBase
    {
        [OdinSerialize, FindNestedComponents]
        private ICondition condition;
        [OdinSerialize, FindNestedComponents]
        private IAction actionOnTrue;
        [OdinSerialize, FindNestedComponents]
        private IAction actionOnFalse;

        public override void Execute()
        {
            // The condition is checked at execute time, not at setup, so the chosen branch follows
            // the current state.
            var toExecute = condition.IsSatisfied() ? actionOnTrue : actionOnFalse;
            
            toExecute.Execute();
        }

        public override void Setup()
        {
            condition.Setup();
            actionOnTrue.Setup();
            actionOnFalse.Setup();
        }

        public override void Teardown()
        {
            condition.Teardown();
            actionOnTrue.Teardown();
            actionOnFalse.Teardown();
        }
    }
}
