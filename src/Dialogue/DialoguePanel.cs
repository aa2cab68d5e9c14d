/*
 * Drives one dialogue panel for Yarn: RunLine stores the line's completion callback and shows the
 * text, and RunOptions stores the selection callback and labels the option buttons. The continue
 * and option buttons, wired in Awake, hand these callbacks back, clearing each one before calling
 * it. Clear resets both callbacks and hides the controls at the start and end of each dialogue.
 */
using System;
using TMPro;
using UI.Yarn;
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity;

namespace Dialogue
{
    /// <summary>
    /// One text panel: shows each line on its text, typed out when it has a typewriter, with its
    /// continue button, and the choices on its option buttons.
    /// </summary>
    public class DialoguePanel : DialogueUIBase
    {
        [SerializeField]
        private TMP_Text lineText;

        [SerializeField]
        private ForgottenTextAnimatorPlayer typewriter;

        [SerializeField]
        private Button continueButton;

        [SerializeField]
        private Button[] optionButtons = new Button[0];

        private Action onLineComplete;

        private Action<int> onOptionSelected;

        private Yarn.OptionSet.Option[] shownOptions = new Yarn.OptionSet.Option[0];

        protected override void Awake()
        {
            base.Awake();

            continueButton.onClick.AddListener(Continue);
            for (var i = 0; i < optionButtons.Length; i++)
            {
                // A fresh copy per pass; the lambdas would otherwise all share i and, after the
                // loop, see optionButtons.Length.
                var index = i;
                optionButtons[i].onClick.AddListener(() => Choose(index));
            }

            Clear();
        }

        /// <summary>
        /// The continue button's input: a typewriter waiting for input goes on, else the line ends.
        /// </summary>
        public void Continue()
        {
            // While the typewriter is paused for input, a press only resumes it, and the line is
            // not completed.
            if (typewriter != null && typewriter.waitingForInput)
            {
                typewriter.hasInput = true;
                return;
            }

            // The callback is cleared before it runs, since it may start the next line and set a
            // new one, and a second press must not complete the line again.
            var complete = onLineComplete;
            onLineComplete = null;
            continueButton.gameObject.SetActive(false);
            complete?.Invoke();
        }

        public override Yarn.Dialogue.HandlerExecutionType RunLine(Yarn.Line line, ILineLocalisationProvider localisationProvider,
            Action onLineComplete)
        {
            this.onLineComplete = onLineComplete;
            continueButton.gameObject.SetActive(true);
            Show(localisationProvider.GetLocalisedTextForLine(line));
            // Yarn waits here until onLineComplete is called from Continue.
            return Yarn.Dialogue.HandlerExecutionType.PauseExecution;
        }

        public override void RunOptions(Yarn.OptionSet optionSet, ILineLocalisationProvider localisationProvider, Action<int> onOptionSelected)
        {
            this.onOptionSelected = onOptionSelected;
            shownOptions = optionSet.Options;
            // Buttons past the option count are hidden, and options past the button count get no
            // button.
            for (var i = 0; i < optionButtons.Length; i++)
            {
                var shown = i < shownOptions.Length;
                optionButtons[i].gameObject.SetActive(shown);
                if (shown)
                    optionButtons[i].GetComponentInChildren<TMP_Text>(true).text = localisationProvider.GetLocalisedTextForLine(shownOptions[i].Line);
            }
        }

        /// <summary>
        /// Commands no handler took are not this panel's: they are logged and the dialogue goes on.
        /// </summary>
        public override Yarn.Dialogue.HandlerExecutionType RunCommand(Yarn.Command command, Action onCommandComplete)
        {
            Debug.LogWarning($"No handler for the command <<{command.Text}>>", this);
            return Yarn.Dialogue.HandlerExecutionType.ContinueExecution;
        }

        public override void DialogueStarted() => Clear();

        public override void DialogueComplete() => Clear();

        public override void Clear()
        {
            onLineComplete = null;
            onOptionSelected = null;
            continueButton.gameObject.SetActive(false);
            Show(string.Empty);
            HideOptions();
        }

        private void Choose(int index)
        {
            var select = onOptionSelected;
            // Ignores clicks when no choice is pending or the button has no option.
            if (select == null || index >= shownOptions.Length)
                return;

            onOptionSelected = null;
            HideOptions();
            // Yarn is given the option's ID, not the button's position.
            select(shownOptions[index].ID);
        }

        private void HideOptions()
        {
            foreach (var button in optionButtons)
                button.gameObject.SetActive(false);
        }

        private void Show(string text)
        {
            // A typewriter, when assigned, takes the text instead of lineText.
            if (typewriter != null)
                typewriter.Present(text);
            else
                lineText.text = text;
        }
    }
}
