/*
 * Condition that holds when the scene's eyelid handler reports that its transition to the
 * configured eye state is complete. It is queried afresh on each check.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten.EventSystem
{
	[Serializable]
	public class EyesInStateCondition : ConditionBase
	{
		[SerializeField, FindComponent(SearchStrategy.InScene)] private EyeLidHandlerComponent handlerComponent;
		[SerializeField] private EyeState state;
		public override bool IsSatisfied() => handlerComponent.TransitionToStateComplete(state);
	}
}
