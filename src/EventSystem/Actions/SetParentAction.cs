/*
 * Reparents a transform on Execute and restores its previous parent on Undo.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace EventSystem.Actions
{
	[Serializable]
	public class SetParentAction : ActionBase
	{
		[SerializeField]
		private Transform target;

		[SerializeField]
		private Transform newParent;

		[SerializeField]
		[Tooltip("Should target stay where it is in the world, or move to be relative to the new parent?")]
		private bool keepPosition;

		private Transform oldParent;

		public override void Execute()
		{
			// Only the parent from the latest Execute is kept; with no Execute, oldParent stays
			// null and Undo moves the target to the scene root.
			oldParent = target.parent;
			target.SetParent(newParent, keepPosition);
		}

		public override void Undo()
		{
			target.SetParent(oldParent, keepPosition);
		}
	}
}
