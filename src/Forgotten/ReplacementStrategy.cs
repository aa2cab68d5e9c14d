/*
 * Three ways to handle an old object: disable, destroy, or destroy immediately.
 */
namespace Forgotten
{
	#region enum ReplacementStrategy

	public enum ReplacementStrategy
	{
		DisableOld,
		DestroyOld,
		DestroyOldImmediate
	}

	#endregion
}
