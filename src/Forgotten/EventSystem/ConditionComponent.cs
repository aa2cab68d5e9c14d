using Chinchillada.Foundation;
using JetBrains.Annotations;
using UnityEngine;

namespace Forgotten.EventSystem
{
	/// <summary>
	/// A MonoBehaviour wrapper around a single serialized ICondition. Skip, Setup, Teardown and
	/// reset all forward to the inner condition, but Satisfied is stored here, separately from it.
	/// </summary>
	public class ConditionComponent : ChinchilladaBehaviour, ICondition, IHasLifetime
	{
		// So we need a class which extends MonoBehaviour and implements ICondition. It has one task, which is keep
		// track of the satisfied state of the condition, and update that in the inspector. We are not too keen on
		// having every condition implement MonoBehaviour, because that would mean heavy and inflexible serialization.
		// This MonoBehaviour wrapper for conditions keeps things nice :)
		
		[SerializeField, FindNestedComponents]
		private ICondition condition;

		public bool Skip
		{
			get => condition.Skip;
			set => condition.Skip = value;
		}

		public bool IsSatisfied() => condition.IsSatisfied();

		public bool Satisfied { get; set; }
		
		[UsedImplicitly]
		public Color GetIsSatisfiedColor() => Satisfied ? Color.green : Color.red;
		
		public void ResetCondition() => condition.ResetCondition();
		public void Setup() => condition.Setup();
		public void Teardown() => condition.Teardown();
	}
}
