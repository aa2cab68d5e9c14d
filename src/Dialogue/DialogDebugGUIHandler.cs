/*
 * Debug display for a Yarn runner: from Start it writes each starting node's name into a text
 * field, and StopDialogue halts the runner's dialogue.
 */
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
        /// Shows the name of each node as it starts.
        /// </summary>
        private void UpdateName(string newName)
        {
            currentNodeText.text = newName;
        }

        public void StopDialogue() {
            runner.Dialogue.Stop();
        }
    }
}
