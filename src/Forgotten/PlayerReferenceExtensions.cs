/*
 * Looks up the Rewired player whose index the reference holds.
 */
using Rewired;

namespace Forgotten
{
    public static class PlayerReferenceExtensions
    {
        public static Player GetPlayer(this IPlayerReference reference) =>
            ReInput.players.GetPlayer(reference.PlayerIndex);
    }
}
