using Chinchillada.Foundation;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten.EventSystem
{
	// Every condition being a MonoBehavior was too heavy a solution, hence this intermediary
	public abstract class ComponentCondition : ChinchilladaBehaviour, ICondition, IHasLifetime
	{
		/// <summary>
		/// Concrete conditions are plain serialized classes; this MonoBehaviour base exists so a
		/// condition can also live on a GameObject.
		/// </summary>
		public abstract bool IsSatisfied();
		
		public abstract void ResetCondition();
		
		public bool Satisfied { get; set; }
		public bool Skip { get; set; } = false;
		public virtual void Setup()
		{
		}

		public virtual void Teardown()
		{
		}

		/// <summary>
		/// Setup and Teardown follow the component's enabled state, so subscriptions are dropped
		/// whenever it is disabled.
		/// </summary>
		private void OnEnable() => Setup();
		private void OnDisable() => Teardown();
	}
}
