/*
 * Adds a read-write typed Value and typed equality to non-generic IValue.
 */
namespace Forgotten.DataBankSystem
{
	public interface IValue<T> : IValue
	{
		T Value { get; set; }
		bool Equals(T other);
	}
}
