using Chinchillada.Foundation;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Melvilia.Forgotten
{
	public class Credits : MonoBehaviour
	{
		/// <summary>
		/// Scene name set in the inspector; it must be in the build settings or loading fails at
		/// runtime.
		/// </summary>
		[SerializeField, ScenePicker] private string scene = "Main Menu";

		/// <summary>
		/// Loads the set scene. Can be connected to a GUI button via UnityEvents.
		/// </summary>
		public void TriggerEndCredits()
		{
			SceneManager.LoadScene(scene);
		}
	}
}
