/*
 * Adds a settable Skip flag and Execute to the inherited setup, teardown and undo.
 */
namespace Forgotten.EventSystem
{
	public interface IAction : IHasLifetime, IUndoable
	{
		bool Skip { get; set; }
		void Execute();
	}
}
