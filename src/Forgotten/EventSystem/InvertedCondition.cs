/*
 * Condition that negates a wrapped condition. All lifecycle calls are forwarded, so a wrapped
 * event-based condition still subscribes, unsubscribes and resets.
 */
using System;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[Serializable]
	public class InvertedCondition : ConditionBase
	{
		[SerializeField]
		private ICondition condition;

		public override bool IsSatisfied() => !condition.IsSatisfied();

		public override void Setup() => condition.Setup();
		public override void Teardown() => condition.Teardown();
		public override void ResetCondition() => condition.ResetCondition();
	}
}
