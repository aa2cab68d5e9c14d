/*
 * Flag enum with one bit per axis, so axes combine: X|Z equals 5.
 */
using System;

namespace Forgotten
{
	#region enum Axis

	[Flags]
	public enum Axis
	{
		None = 0,
		X = 1 << 0,
		Y = 1 << 1,
		Z = 1 << 2,
	}

	#endregion
}
