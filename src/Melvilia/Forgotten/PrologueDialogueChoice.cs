/*
 * Data asset for a two-way choice: the localized label for each button, the text shown for each
 * pick, and whether the canvas clears before that text.
 */
using UnityEngine;
using UnityEngine.Localization;

namespace Melvilia.Forgotten
{
    [CreateAssetMenu(fileName = "PrologueDialogueChoice", menuName = "Scrobs/Dialogue/PrologueDialogueChoice")]
    public class PrologueDialogueChoice : ScriptableObject
    {
        [SerializeField] private LocalizedString leftChoiceLocalized;
        [SerializeField] private LocalizedString rightChoiceLocalized;
        
        [SerializeField] private PrologueDialogueText leftText;
        [SerializeField] private PrologueDialogueText rightText;

        /// <summary>
        /// When false, the line that holds the choice swaps to its fade text, and the branch line
        /// is added below it.
        /// </summary>
        [SerializeField] private bool clearCanvasAfter;

        public LocalizedString LeftChoiceLocalized => leftChoiceLocalized;
        public LocalizedString RightChoiceLocalized => rightChoiceLocalized;
        
        public PrologueDialogueText LeftText => leftText;
        public PrologueDialogueText RightText => rightText;
        
        public bool ClearCanvasAfter => clearCanvasAfter;
    }
}
