/*
 * Enumerates the three axis pairs XY, XZ and YZ.
 */
using Forgotten.UI;
using TMPro;
using UnityEngine;

namespace Forgotten
{
	public enum Swizzle2D
	{
		XY, XZ, YZ
	}
}
