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
		/// Undo reaches the wrapped action at once, even if its delayed Execute has not run yet.
		/// </summary>
		public override void Undo()
		{
			action.Undo();
		}

		private void ExecuteAction()
		{
			action.Execute();
		}
	}
}
