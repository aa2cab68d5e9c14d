using Forgotten.DataBankSystem;

namespace Forgotten.Expressions
{
	/// <summary>
	/// A bool operand: a bank entry or a constant.
	/// </summary>
	public interface IBoolValue : IValue<bool>
	{
	}
}
