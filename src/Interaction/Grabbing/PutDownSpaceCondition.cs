/*
 * The condition holds when the interactable's HasEmptySpot equals the configured flag, so setting
 * the flag to false inverts the check.
 */
using System;
using Forgotten;
using Forgotten.EventSystem;
using JetBrains.Annotations;
using Sirenix.Serialization;
using UnityEngine;

namespace Interaction.Grabbing
{
	[Serializable]
	public class PutDownSpaceCondition : ConditionBase
	{
		[SerializeField]
		private bool hasEmptySpot;

		[OdinSerialize]
		private IPutDownInteractable interactable;

		public override bool IsSatisfied()
		{
			return interactable.HasEmptySpot == hasEmptySpot;
		}
	}
}
