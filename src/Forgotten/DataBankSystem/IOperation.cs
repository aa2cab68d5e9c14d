/*
 * Declares a do and undo pair, both parameterless and returning nothing.
 */
namespace Forgotten.DataBankSystem
{
	public interface IOperation
	{
		void Operate();
		void UndoOperation();
	}
}
