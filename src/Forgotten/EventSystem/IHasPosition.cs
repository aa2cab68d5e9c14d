/*
 * Exposes a read-only Unity Vector3 Position and nothing else.
 */
using UnityEngine;

namespace Forgotten.EventSystem
{
	public interface IHasPosition
	{
		Vector3 Position { get; }
	}
}
