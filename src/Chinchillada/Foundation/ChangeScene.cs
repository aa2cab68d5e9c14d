/*
 * Loads the scene named in the serialized scene field, replacing the loaded scenes, when LoadScene
 * is called.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Chinchillada.Foundation
{
	public class ChangeScene : MonoBehaviour
	{
		[SerializeField]
		[ScenePicker]
		private string scene = "Main Menu";

		[UsedImplicitly]
		public void LoadScene()
		{
			SceneManager.LoadScene(scene);
		}
	}
}
