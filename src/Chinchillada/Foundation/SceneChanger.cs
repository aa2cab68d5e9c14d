/*
 * Loads the scene at the serialized build index, replacing the loaded scenes, whenever ChangeScene
 * is called.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Chinchillada.Foundation
{
    public class SceneChanger : MonoBehaviour
    {
        [SerializeField]
        private int sceneIndex;

        [UsedImplicitly]
        public void ChangeScene()
        {
            SceneManager.LoadScene(sceneIndex);
        }
    }
}
