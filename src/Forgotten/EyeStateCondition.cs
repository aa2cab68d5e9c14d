/*
 * Condition that holds once the scene's eyelids target the chosen state and their transition has
 * finished.
 */
using System;
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
	[Serializable]
	public class EyeStateCondition : ConditionBase
	{
		[SerializeField, FindComponent(SearchStrategy.InScene)]
		private EyeLidHandlerComponent handler;
		[SerializeField]
		private EyeState eyeState;
		
		public override bool IsSatisfied()
		{
			return handler.ReachedEyeState(eyeState);
		}
	}
}
