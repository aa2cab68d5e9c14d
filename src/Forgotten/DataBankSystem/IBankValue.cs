namespace Forgotten.DataBankSystem
{
	/// <summary>
	/// A value stored in the data bank as a shared asset.
	/// </summary>
	public interface IBankValue<T> : IValue<T>
	{
	}
}
