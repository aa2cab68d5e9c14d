namespace Forgotten.DataBankSystem
{
	/// <summary>
	/// The kinds of value a data bank entry can hold.
	/// </summary>
	public enum BankValueType
	{
		Bool,
		Integer
	}
}
