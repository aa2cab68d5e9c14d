/*
 * Records the active scene's build index under a configured key when executed, handing the
 * database the Odin-serialized save loader to perform the write.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Forgotten;
using Forgotten.EventSystem;
using Forgotten.Saving;
using Sirenix.Serialization;

namespace Saving
{
    [System.Serializable]
    public class SaveLatestSceneAction : ActionBase
    {
        [SerializeField] private SaveDatabase database = null;
        [SerializeField] private SaveKey sceneIndexSaveKey = null;
        [OdinSerialize] private ISaveLoader saveLoader = null;

        public override void Execute()
        {
            var activeScene = SceneManager.GetActiveScene();
            database.Save(saveLoader, sceneIndexSaveKey, activeScene.buildIndex);
        }

        /// <summary>
        /// Does nothing, so the stored scene index remains after an undo.
        /// </summary>
        public override void Undo()
        {
        }
    }
}
