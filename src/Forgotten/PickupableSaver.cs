/*
 * Key saver whose target is a Pickupable; it adds no members.
 */
namespace Forgotten
{
	public class PickupableSaver : KeySaver<Pickupable>
	{
	}
}
