/*
 * Runs the wrapped action only when the condition holds at the moment Execute is called, and
 * passes Setup and Teardown on to both, condition first.
 */
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using Sirenix.Serialization;
using UnityEngine;

namespace EventSystem.Actions
{
	public class ConditionalAction : ActionBase
	{
		[OdinSerialize]
		[FindNestedComponents]
		private ICondition condition;

		[OdinSerialize]
		[FindNestedComponents]
		private IAction action;

		public override void Execute()
		{
			// Nothing runs when the condition fails; there is no else branch.
			if (condition.IsSatisfied())
			{
				action.Execute();
			}
		}

		/// <summary>
		/// Setup and Teardown reach the action whether or not the condition is ever satisfied.
		/// </summary>
		public override void Setup()
		{
			condition.Setup();
			action.Setup();
		}

		public override void Teardown()
		{
			condition.Teardown();
			action.Teardown();
		}
	}
}
