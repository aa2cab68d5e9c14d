using TMPro;
using UnityEngine;
using Yarn.Unity;

namespace Dialogue 
{
    public class DialogDebugGUIHandler : MonoBehaviour
    {
        [SerializeField]
        private DialogueRunner runner;
        
        [SerializeField]
        private TMP_Text currentNodeText;
        
        private void Start()
        {
            runner.onNodeStart.AddListener(UpdateName);
        }

        /// <summary>
        /// Stops the dialogue whenever a node starts, then shows the node's name.
        /// </summary>
        private void UpdateName(string newName)
        {
            runner.Dialogue.Stop();
            currentNodeText.text = newName;
        }

        public void StopDialogue() {
            runner.Dialogue.Stop();
        }
    }
}
