/*
 * Paired Setup and Teardown hooks, inherited here by IAction and ICondition.
 */
namespace Forgotten
{
	public interface IHasLifetime
	{
		void Setup();
		void Teardown();
	}
}
