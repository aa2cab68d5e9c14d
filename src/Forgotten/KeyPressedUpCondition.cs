/*
 * Condition true only in the frame the key is released, read through Unity's legacy Input class.
 */
using System;
using Forgotten.EventSystem;
using UnityEngine;

namespace Forgotten
{
	[Serializable]
	public class KeyPressedUpCondition : ConditionBase
	{
		[SerializeField]
		private KeyCode key;
		
		public override bool IsSatisfied()
		{
			return Input.GetKeyUp(key);
		}
	}
}
