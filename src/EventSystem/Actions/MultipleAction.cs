/*
 * Groups actions so that Setup, Teardown, Execute and Undo are forwarded to each of them in list
 * order.
 */
using System;
using System.Collections.Generic;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using Sirenix.Serialization;
using UnityEngine;

namespace EventSystem.Actions
{
	public class MultipleAction : ActionBase
	{
		[OdinSerialize]
		[FindNestedComponents]
		private List<IAction> actions = new List<IAction>();
		
		public override void Setup() => actions.ForEach(action => action.Setup());
		public override void Teardown() => actions.ForEach(action => action.Teardown());

		public override void Execute()
		{
			// Each call is wrapped separately, so a throwing action is logged and the rest still
			// run.
			foreach (IAction action in actions)
			{
				try
				{
					action.Execute();
				}
				catch (Exception e)
				{
					Debug.LogError($"Failed to execute action: {action}");
					Debug.LogException(e);
				}
			}
		}
		
		public override void Undo()
		{
			// Undo uses the same forward order as Execute, not the reverse.
			foreach (IAction action in actions)
			{
				try
				{
					action.Undo();
				}
				catch (Exception e)
				{
					Debug.LogError($"Failed to undo action: {action}");
					Debug.LogException(e);
				}
			}
		}
	}
}
