/*
 * Condition whose result is a fixed serialized boolean, with no lifecycle work.
 */
using UnityEngine;

namespace Forgotten.EventSystem
{
	public class ConstantCondition : ConditionBase
	{
		[SerializeField] private bool value;
		public override bool IsSatisfied() => value;
	}
}
