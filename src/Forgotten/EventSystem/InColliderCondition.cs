/*
 * Condition that holds while the given collider is reported inside the TriggerChecker's trigger.
 */
using System;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[Serializable]
	public class InColliderCondition : ConditionBase
	{
		[SerializeField]
		private TriggerChecker collider;

		[SerializeField]
		private Collider @object;
		
		public override bool IsSatisfied() => collider.InTrigger(@object);
	}
}
