/*
 * Evaluates a condition on each Execute and passes the true or false result to the listeners of a
 * serializable bool event, forwarding Setup and Teardown to the condition.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace EventSystem.Actions
{
	[Serializable]
	public class BoolEventAction : ActionBase
	{
		[OdinSerialize]
		[FindNestedComponents]
		private ICondition condition;

		[SerializeField]
		private BoolEvent @event = new BoolEvent();

		public override void Execute()
		{
			bool result = condition.IsSatisfied();
			@event.Invoke(result);
		}

		public override void Setup() => condition.Setup();
		public override void Teardown() => condition.Teardown();
	}
	
	/// <summary>
	/// A concrete non-generic subclass, so Unity can serialize the bool event field.
	/// </summary>
	[Serializable]
	public class BoolEvent : UnityEvent<bool> { }
}
