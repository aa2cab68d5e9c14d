/*
 * Executing only logs an error that this action is deprecated.
 */
using System;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;

namespace EventSystem.Actions
{
	[Serializable]
	public class ViewPhotoInstantlyAction : ActionBase
	{
		public override void Execute()
		{
			Debug.LogError($" {nameof(ViewPhotoInstantlyAction)} is deprecated");
		}
	}
}
