/*
 * Reports the condition as met when the listener's recent message cache holds the configured
 * message string.
 */
using System.Linq;
using Forgotten.EventSystem;
using UnityEngine;

namespace Melvilia.Forgotten
{
	[System.Serializable]
	public class AnimationEventCondition : ConditionBase
	{
		[SerializeField] 
		private AnimationEventListener tracker;
		[SerializeField] 
		private string message;

		public override bool IsSatisfied()
		{
			return tracker.Contains(message);
		}
	}
}
