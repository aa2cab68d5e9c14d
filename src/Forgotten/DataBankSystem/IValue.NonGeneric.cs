namespace Forgotten.DataBankSystem
{
	/// <summary>
	/// Any bank operand, whatever its type.
	/// </summary>
	public interface IValue
	{
	}
}
