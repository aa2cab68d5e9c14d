namespace Yarn.Unity.Example
{
    using UnityEngine;

    public class NPC : MonoBehaviour
    {
        // The name of the character (e.g. Jasper)
        // This appears in the name tag and the dialogue balloon
        public string characterName = "";

        // The name of the node to start talking to
        public string talkToNode = "";

        // An optional program that will be loaded into the DialogueRunner
        // when the scene loads. This is useful for allowing per-scene dialogue.
        [Header("Optional")]
        public YarnProgram scriptToLoad;

        void Start()
        {
            // attach the script to the dialogue runner when the game
            // starts
            if (scriptToLoad != null)
            {
                // Needs a DialogueRunner in the scene, or this call throws. If there are several,
                // only one of them receives the program.
                FindObjectOfType<DialogueRunner>().Add(scriptToLoad);
            }
        }
    }
}
