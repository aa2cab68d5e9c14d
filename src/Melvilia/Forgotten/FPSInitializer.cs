/*
 * Spawns one instance of the assigned FPS counter prefab at the world origin on start.
 */
using Forgotten;
using UnityEngine;

namespace Melvilia.Forgotten
{
	public class FPSInitializer : MonoBehaviour
	{
		[SerializeField]
		private GameObject FPSCounterPrefab;

		void Start()
		{
			Instantiate(FPSCounterPrefab, Vector3.zero, Quaternion.identity);
		}
	}
}
