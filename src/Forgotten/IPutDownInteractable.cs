/*
 * Put-down target with an item type, a free-spot flag and a spot getter.
 */
namespace Forgotten
{
	public interface IPutDownInteractable
	{
		ItemType Type { get; }
		bool HasEmptySpot { get; }

		PutDownSpot GetSpot();
	}
}
