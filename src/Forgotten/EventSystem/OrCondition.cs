/*
 * Combines child conditions so that any one being satisfied satisfies the whole; lifecycle calls
 * go to every child in list order.
 */
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Sirenix.OdinInspector;
using Sirenix.Serialization;

namespace Forgotten.EventSystem
{
	public class OrCondition : ConditionBase
	{
		[OdinSerialize, FindComponent(SearchStrategy.Self)]
		private List<ICondition> conditions = new List<ICondition>();

		/// <summary>
		/// For an empty list this is false.
		/// </summary>
		public override bool IsSatisfied() => conditions.Any(condition => condition.IsSatisfied());

		/// <summary>
		/// Unlike IsSatisfied, which stops at the first satisfied child, these calls reach every
		/// child.
		/// </summary>
		public override void Setup() => conditions.ForEach(condition => condition.Setup());
		public override void Teardown() => conditions.ForEach(condition => condition.Teardown());
		public override void ResetCondition() => conditions.ForEach(condition => condition.ResetCondition());
	}
}
