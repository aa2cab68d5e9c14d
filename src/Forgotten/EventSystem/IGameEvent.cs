/*
 * Undoable named event with setup, try or forced execution, forgetting, and visitor dispatch
 * through Accept.
 */
using Chinchillada;

namespace Forgotten.EventSystem
{
	public interface IGameEvent : IUndoable
	{
		string Name { get; set; }
		bool Executed { get; }
		bool Skip { get; set; }
		void Setup();
		bool TryExecute();
		void ForceExecute();
		void ForgetExecution();
		T Accept<T>(IGameEventVisitor<T> visitor);
	}
}
