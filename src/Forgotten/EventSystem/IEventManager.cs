/*
 * Registers and unregisters game events, and exposes a settable Executing flag.
 */
namespace Forgotten.EventSystem
{
	public interface IEventManager
	{
		void Register(IGameEvent gameEvent);
		void Unregister(IGameEvent gameEvent);

		bool Executing { get; set; }
	}
}
