using Forgotten.DataBankSystem;

namespace Forgotten.Expressions
{
	/// <summary>
	/// An integer operand; CompareTo is negative, zero or positive as this is below, equal to or
	/// above the other.
	/// </summary>
	public interface IIntegerValue : IValue<int>
	{
		int CompareTo(IIntegerValue other);
	}
}
