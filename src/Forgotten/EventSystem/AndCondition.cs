/*
 * Composes several conditions into one that holds only when every child condition holds. The four
 * lifecycle calls are forwarded to each child in list order, so composed conditions that subscribe
 * to events still get set up and torn down.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Forgotten.EventSystem
{
	public class AndCondition : ConditionBase
	{
		[OdinSerialize, FindComponent(SearchStrategy.Self)]
		private List<ICondition> conditions = new List<ICondition>();

		/// <summary>
		/// Enumerable.All stops at the first false child and returns true for an empty list, so an
		/// AndCondition with no children is always satisfied.
		/// </summary>
		public override bool IsSatisfied() => conditions.All(condition => condition.IsSatisfied());

		public override void Setup() => conditions.ForEach(condition => condition.Setup());
		public override void Teardown() => conditions.ForEach(condition => condition.Teardown());
		public override void ResetCondition() => conditions.ForEach(condition => condition.ResetCondition());
	}
}
