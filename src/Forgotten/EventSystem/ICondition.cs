/*
 * Lifetime-bound check with a stored Satisfied flag, a query, a reset and Skip.
 */
namespace Forgotten.EventSystem
{
	public interface ICondition : IHasLifetime
	{
		bool Skip { get; set; }
		bool Satisfied { get; set; }

		bool IsSatisfied();
		void ResetCondition();
	}
}
