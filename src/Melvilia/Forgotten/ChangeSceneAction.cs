/*
 * An event-system action that loads its stored scene when executed, using Unity's default single
 * load mode, which replaces the current scene.
 */
using Chinchillada.Foundation;
using Forgotten.EventSystem;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Melvilia.Forgotten
{
    [Serializable]
    public class ChangeSceneAction : ActionBase
    {
        [SerializeField, ScenePicker]
        private string scene;

        public override void Execute() => LoadScene(scene);

        private static void LoadScene(string sceneName) => SceneManager.LoadScene(sceneName);

        /// <summary>
        /// Returns true when no scene path in the build settings equals the stored scene string.
        /// </summary>
        private bool IsSceneMissingFromBuild()
        {
            for (int i = 0; i < SceneManager.sceneCountInBuildSettings; i++)
            {
                if (SceneUtility.GetScenePathByBuildIndex(i) == scene)
                    return false;
            }

            return true;
        }
    }
}
