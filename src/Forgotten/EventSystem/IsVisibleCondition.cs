/*
 * Condition that holds when the target reports that it is visible from the scene camera's
 * position. The includeInvisible flag and a fixed false are passed to that check.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[Serializable]
	public class IsVisibleCondition : ConditionBase
	{
		[SerializeField, FindComponent(SearchStrategy.InScene)] private Camera viewer;
		[SerializeField] private IsVisible target;
		[SerializeField] private bool includeInvisible;
	
		public override bool IsSatisfied() => target.IsVisibleFrom(viewer.transform.position, includeInvisible, false);
	}
}
