namespace Forgotten
{
	/// <summary>
	/// The object given to Push is the one whose reads are honored; a null result means no value
	/// for that caller, and consume controls whether the read uses up the input.
	/// </summary>
	public interface IInput
	{
		void Push(object obj);
		void Pop(object obj);
		float? GetAxis(object obj, bool consume = true);
		float? GetAxisRaw(object obj, bool consume = true);
		bool? GetButtonDown(object obj, bool consume = true);
		bool? GetButtonUp(object obj, bool consume = true);
		bool? GetButton(object obj, bool consume = true);
	}
}
