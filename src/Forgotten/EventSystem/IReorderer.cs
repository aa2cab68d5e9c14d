/*
 * Single method taking an old and a new index and returning an int.
 */
namespace Forgotten.EventSystem
{
	public interface IReorderer
	{
		int Reorder(int oldIndex, int newIndex);
	}
}
