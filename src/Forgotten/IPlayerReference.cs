/*
 * Exposes a player index alongside a Rewired Player object.
 */
using Rewired;

namespace Forgotten
{
	public interface IPlayerReference
	{
		int PlayerIndex { get; }
		Player Player { get; }
	}
}
