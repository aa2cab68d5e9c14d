/*
 * Timer controls: reset, stop and start, with Step advancing by a float delta.
 */
namespace Forgotten
{
	public interface ITimer
	{
		void Reset();
		void Stop();
		void Start();

		void Step(float deltaTime);
	}
}
