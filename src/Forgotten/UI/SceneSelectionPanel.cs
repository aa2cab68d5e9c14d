/*
 * Lists the build-settings scenes through a multiple-choice presenter and loads whichever scene is
 * picked. Show builds one option per scene index that is not excluded. The presenter's selection
 * event is subscribed only while this component is enabled, and each selection triggers a load.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Chinchillada.Foundation;
using Chinchillada.Foundation.UI;
using UnityEngine.SceneManagement;

namespace Forgotten.UI
{
    using Sirenix.Serialization;
    using UnityEngine;
    
    public class SceneSelectionPanel : ChinchilladaBehaviour
    {
        #region Fields

        /// <summary>
        /// Build indices listed here are left out of the presented list.
        /// </summary>
        [SerializeField]
        private List<int> excludedBuildIndices;
        
        [OdinSerialize]
        [FindComponent(SearchStrategy.InChildren)]
        private IMultipleChoicePresenter<IOption> scenesPresenter;

        #endregion

        
        #region Methods

        public void Show()
        {
            var sceneOptions = GetSceneOptions();
            scenesPresenter.Present(sceneOptions);
        }
        
        public void Hide()
        {
            scenesPresenter.Hide();
        }
        
        /// <summary>
        /// The cast holds because Show presents only SceneOption instances.
        /// </summary>
        static void OnSceneSelected(IOption option)
        {
            ((SceneOption) option).Load();
        }

        /// <summary>
        /// The query is lazy, so it runs when the presenter enumerates it. For example, 5 scenes
        /// with excluded {0, 3} yield options for 1, 2 and 4. Excluded indices outside the range
        /// have no effect.
        /// </summary>
        IEnumerable<SceneOption> GetSceneOptions()
        {
            var numberOfScenes = SceneManager.sceneCountInBuildSettings;
            return Enumerable
                .Range(0, numberOfScenes)
                .Except(excludedBuildIndices)
                .Select(index => new SceneOption(index));
        }

        void OnEnable()
        {
            scenesPresenter.SelectedEvent += OnSceneSelected;
        }

        void OnDisable()
        {
            scenesPresenter.SelectedEvent -= OnSceneSelected;
        }
        #endregion
        
        
        #region Nested Types

        /// <summary>
        /// This option stores a build index and its display name. The name is the scene file name
        /// without its folder or extension.
        /// </summary>
        class SceneOption : IOption
        {
            public SceneOption(int index)
            {
                sceneIndex = index;
                var scenePath = SceneUtility.GetScenePathByBuildIndex(index);
                sceneName = Path.GetFileNameWithoutExtension(scenePath);
            }
            
            public void Present(ButtonController button)
            {
                button.TextElement.SetText($"{sceneName}");
            }
            
            public void Present(ButtonController button, int index)
            {
                // The indexed form prefixes the presenter-supplied index, for example "2: Menu".
                button.TextElement.SetText($"{index}: {sceneName}");
            }

            public void Load()
            {
                SceneManager.LoadScene(sceneIndex);
            }

            readonly int sceneIndex;
            readonly string sceneName;
        }

        #endregion
    }
}
