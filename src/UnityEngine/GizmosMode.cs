/*
 * Three gizmo display modes; the values carry no logic of their own here.
 */
namespace UnityEngine
{
	public enum GizmosMode
	{
		SnowNever,
		ShowAlways,
		ShowWhenSelected
	}
}
