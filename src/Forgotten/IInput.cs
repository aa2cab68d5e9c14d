/*
 * Listeners are pushed and popped; each read takes a listener, returns a nullable result, and
 * defaults consume to true.
 */
namespace Forgotten
{
	public interface IInput
	{
		void Push(object listener);
		void Pop(object listener);
		float? GetAxis(object listener, bool consume = true);
		float? GetAxisRaw(object listener, bool consume = true);
		bool? GetButtonDown(object listener, bool consume = true);
		bool? GetButtonUp(object listener, bool consume = true);
		bool? GetButton(object listener, bool consume = true);
	}
}
