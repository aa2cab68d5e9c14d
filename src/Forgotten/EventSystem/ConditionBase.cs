/*
 * Serializable base for inline conditions that gives no-op lifecycle hooks and shared inspector
 * state. Satisfied and Skip only appear in the inspector when the EventManager's static flags
 * allow it. Those flags are copied from the manager's serialized settings.
 */
using System;
using Chinchillada.Foundation;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[Serializable]
	public abstract class ConditionBase : ICondition, IHasLifetime
	{
		public abstract bool IsSatisfied();

		[ShowIf("@Forgotten.EventSystem.EventManager.ShowConditionStatusStatic")]
		public bool Satisfied { get; set; }

		[field: SerializeField, ShowIf("@Forgotten.EventSystem.EventManager.SkipModeStatic")]
		public bool Skip { get; set; } = false;

		public virtual void ResetCondition() {}
		public virtual void Setup() {}
		public virtual void Teardown() {}

		/// <summary>
		/// Referenced by name from inspector attributes rather than called in code. It turns
		/// Satisfied green or red.
		/// </summary>
		[UsedImplicitly]
		public Color GetIsSatisfiedColor() => Satisfied ? Color.green : Color.red;
	}
}
