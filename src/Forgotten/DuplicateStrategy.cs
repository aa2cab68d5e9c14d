/*
 * Two choices for a duplicate: keep the old entry or replace it.
 */
namespace Forgotten
{
	#region enum DuplicateStrategy

	public enum DuplicateStrategy
	{
		KeepOld,
		ReplaceOld
	}

	#endregion
}
