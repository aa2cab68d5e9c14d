/*
 * Passes while the timer with the stored name, fetched from the scene's timers manager, is in the
 * chosen run state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[Serializable]
	public class TimerCondition : ConditionBase
	{
		[SerializeField, FindComponent(SearchStrategy.InScene)] private TimersManager timersManager;
		[SerializeField, ValueDropdown(nameof(GetTimers))] private string name;
		[SerializeField] private Timer.State state;

		/// <summary>
		/// Satisfied only while the named timer's run state equals state exactly.
		/// </summary>
		public override bool IsSatisfied() => timersManager.GetTimerByName(name).RunState == state;

		/// <summary>
		/// Returns an empty list when the manager is missing or destroyed, so the dropdown shows
		/// nothing instead of reading Timers from it.
		/// </summary>
		[UsedImplicitly]
		private IEnumerable<string> GetTimers() => timersManager.SafeIsUnityNull()? new List<string>() : timersManager.Timers.Select(t => t.Name); 
	}
}
