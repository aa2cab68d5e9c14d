/*
 * One method per event kind; T is covariant, so a visitor with a derived result type fits where a
 * base one is expected.
 */
using Forgotten.EventSystem;

namespace Forgotten.EventSystem
{
	public interface IGameEventVisitor<out T>
	{
		T GameEvent(GameEvent gameEvent);
		T Component(GameEventComponent component);
		T Group(global::Melvilia.Forgotten.EventSystem.EventGroup group);
		T Repeatable(RepeatableGameEvent repeatable);
		T Blink(BlinkEvent blinkEvent);
	}
}
