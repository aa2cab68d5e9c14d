using System;
using Forgotten.EventSystem;
using Sirenix.Serialization;
using UnityEngine;

namespace EventSystem.Actions
{
	[Serializable]
	public class ActionDelay : ComponentAction
	{
		[OdinSerialize]
		private IAction action;

		[SerializeField]
		private float delay = 1;

		/// <summary>
		/// Invoke runs on this behaviour, so disabling or destroying it before the delay passes can
		/// stop the wrapped action from running.
		/// </summary>
		public override void Execute()
		{
			Invoke(nameof(ExecuteAction), delay);
		}

		/// <summary>
		/// Undo cancels a delayed Execute that has not run yet, else undoes the wrapped action.
		/// </summary>
		public override void Undo()
		{
			if (IsInvoking(nameof(ExecuteAction)))
				CancelInvoke(nameof(ExecuteAction));
			else
				action.Undo();
		}

		private void ExecuteAction()
		{
			action.Execute();
		}
	}
}
