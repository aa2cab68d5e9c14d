using Forgotten.DataBankSystem;

namespace Forgotten.Expressions
{
	/// <summary>
	/// A string operand: a bank entry or a constant.
	/// </summary>
	public interface IStringValue : IValue<string>
	{
	}
}
