/*
 * Data asset for one prologue line: the localized prefab to instantiate, the text and its fade
 * text, an optional choice, and flags that are read when the line is shown and when it is
 * continued.
 */
using UnityEngine;
using UnityEngine.Localization;

namespace Melvilia.Forgotten
{
    [CreateAssetMenu(fileName = "PrologueDialogueText", menuName = "Scrobs/Dialogue/PrologueDialogueText")]
    public class PrologueDialogueText : ScriptableObject
    {
        [SerializeField] private LocalizedGameObject dialogueTextPrefab;
        [SerializeField] private LocalizedString dialogueTextLocalized;
        [SerializeField] private LocalizedString dialogueFadeTextLocalized;
        /// <summary>
        /// Null means the line ends with the continue button instead of choices.
        /// </summary>
        [SerializeField] private PrologueDialogueChoice dialogueChoice;
        [SerializeField] private bool forwardMusic;
        [SerializeField] private bool playRainSound;
        [SerializeField] private bool stopRainSound;
        [SerializeField] private bool playBusArriveSound;
        /// <summary>
        /// When true, continuing fades the canvas and destroys the shown lines; when false, the
        /// line stays and swaps to its fade text.
        /// </summary>
        [SerializeField] private bool clearCanvasAfter;
        
        public LocalizedGameObject DialogueTextPrefab => dialogueTextPrefab;
        /// <summary>
        /// Resolved on every read, so it follows whichever locale is active at that time.
        /// </summary>
        public string DialogueText => dialogueTextLocalized.GetLocalizedString();
        public string DialogueFadeText => dialogueFadeTextLocalized.GetLocalizedString();
        public PrologueDialogueChoice DialogueChoice => dialogueChoice;
        public bool ForwardMusic => forwardMusic;
        public bool PlayRainSound => playRainSound;
        public bool StopRainSound => stopRainSound;
        public bool PlayBusArriveSound => playBusArriveSound;
        public bool ClearCanvasAfter => clearCanvasAfter;
    }
}
