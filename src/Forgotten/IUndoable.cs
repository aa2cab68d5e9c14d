/*
 * Single parameterless Undo, inherited by IAction and IGameEvent.
 */
namespace Forgotten
{
	public interface IUndoable
	{
		void Undo();
	}
}
