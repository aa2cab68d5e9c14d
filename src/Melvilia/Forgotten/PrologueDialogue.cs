/*
 * Runs the prologue by showing a list of text assets one line at a time, each instantiated under
 * dialogueLines. StartDialogue shows the first entry. When a line finishes, it either enables the
 * continue button or, if its text has a choice, shows two choice buttons whose clicks show a
 * branch text. Continuing moves nextLine through dialogueTexts, and can first fade the canvas and
 * destroy the lines shown so far. After the last entry, DoEnding fades out, stops the audio and
 * sets introDone.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Forgotten;
using Forgotten.EventSystem;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;
using Chinchillada.Foundation;

namespace Melvilia.Forgotten
{
    public class PrologueDialogue : MonoBehaviour
    {
        [Header("General")]
        [SerializeField][DefaultAsset("ref_PlayerInput")] private PlayerReferenceAsset playerReference;
        [SerializeField] private InputMode inputMode;
        [SerializeField] private Locale locale;
        [SerializeField] private GameObject dialogueLines;

        [Header("Dialogue Related")] 
        [SerializeField] private string continueDialogueAction = "ContinueDialogue";
        [SerializeField] List<PrologueDialogueText> dialogueTexts = new List<PrologueDialogueText>();
        /// <summary>
        /// Parents for the choice buttons, used in order, one for each choice shown; there must be
        /// at least as many as the choices reached.
        /// </summary>
        [SerializeField] private List<Transform> choiceButtonPositions = new List<Transform>();
        /// <summary>
        /// Length of the fade-out tween used when a text clears the canvas and at the end.
        /// </summary>
        [SerializeField] private float clearCanvasDuration = 2.0f;
        
        [Header("Button Related")]
        [SerializeField] private Button continueButton;
        [SerializeField] private InputPrompts continueInputPrompts;
        [SerializeField] private PrologueDialogueButton leftButton;
        [SerializeField] private PrologueDialogueButton rightButton;
        [SerializeField] private global::EventSystem.Actions.ActionDelay dividerFadeInAction;
        [SerializeField] private Transform choiceButtons;

        [Header("Actions")]
        [SerializeField] private ActionComponent hideCursorAction;
        [SerializeField] private ActionComponent showCursorAction;
        
        [Header("Canvas Related")]
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private global::Forgotten.DataBankSystem.BankBool introDone;
        
        [Header("Dialogue Sequence")]
        [SerializeField] private float waitUntilNewTextDuration = 2.0f;
        /// <summary>
        /// Seconds to wait after the final fade starts before the audio stops and introDone is set.
        /// </summary>
        [SerializeField] private float waitUntilEndDuration = 5.0f;

        [Header("Audio")]
        [SerializeField] private MusicSequencer musicSequence;
        [SerializeField] private AudioSourceComponent audWind;
        [SerializeField] private AudioSourceComponent audRain;
        [SerializeField] private AudioSourceComponent audBusArrive;
        [SerializeField] private AudioSourceComponent audBusLeave;

        /// <summary>
        /// Lines instantiated since the last clear; all of them are destroyed when a clearing fade
        /// completes.
        /// </summary>
        private List<PrologueDialogueLine> currentShownLines = new List<PrologueDialogueLine>();

        private PrologueDialogueLine currentDialogueLine;
        private PrologueDialogueText currentDialogueText;

        /// <summary>
        /// Set together with the continue button's visibility; it gates the input check in Update.
        /// </summary>
        private bool canContinue;
        /// <summary>
        /// Set only through ChoicesShown and cleared when a choice is clicked; the input-mode
        /// handling does nothing while it is false.
        /// </summary>
        private bool choicesShown;

        /// <summary>
        /// Index in dialogueTexts of the last main entry shown. Branch texts from choices don't
        /// change it, so after a branch the flow resumes with the entry after the one that held the
        /// choice.
        /// </summary>
        private int nextLine = 0;
        /// <summary>
        /// Counts the choices shown and selects the next entry in choiceButtonPositions.
        /// </summary>
        private int choiceIndex = 0;

        private Coroutine inputPromptsRoutine;

        /// <summary>
        /// Hides the continue button and both choice buttons until lines ask for them, and starts
        /// following input-mode changes; the handler is removed in OnDestroy.
        /// </summary>
        private void Start()
        {
            EnableContinueButton(false);
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);

            inputMode.OnInputChanged += InputChanged;
        }

        /// <summary>
        /// With a gamepad, the left button is focused and the cursor hidden. With mouse and
        /// keyboard, the selection is cleared so no button stays highlighted.
        /// </summary>
        private void InputChanged(InputMode.Mode mode)
        {
            if (!choicesShown) return;
            
            if (mode == InputMode.Mode.Gamepad)
            {
                hideCursorAction.Execute();
                leftButton.GetButton.Select();
            }
            else
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
                showCursorAction.Execute();
            }        
        }

        /// <summary>
        /// Applies the InputChanged handling to the mode that is active now, instead of waiting for
        /// a change.
        /// </summary>
        public void CheckInput()
        {
            if (!choicesShown) return;
            
            if (inputMode.ActiveMode == InputMode.Mode.Gamepad)
            {
                hideCursorAction.Execute();
                leftButton.GetButton.Select();
            }
            else
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
                showCursorAction.Execute();
            }
        }
        
        public void ChoicesShown(bool shown)
        {
            choicesShown = shown;
        }

        /// <summary>
        /// Must be called once before continuing, because it sets currentDialogueText before
        /// PlayMusicAndSounds reads it. The first entry's completion always enables the continue
        /// button, so a choice on that entry is not shown.
        /// </summary>
        public void StartDialogue()
        {
            currentDialogueText = dialogueTexts[0];
            currentDialogueLine = Instantiate(currentDialogueText.DialogueTextPrefab.LoadAsset().GetComponent<PrologueDialogueLine>(), dialogueLines.transform);
            
            PlayMusicAndSounds();
            
            currentDialogueLine.ShowText(currentDialogueText.DialogueText);
            currentDialogueLine.OnLineCompletedEvent.AddListener(() =>
            {
                EnableContinueButton(true);
            });
            
            currentShownLines.Add(currentDialogueLine);
        }
        
        /// <summary>
        /// Pressing the action runs the continue button's click handlers, the same path as clicking
        /// the button.
        /// </summary>
        void Update()
        {
            if(!canContinue) return;
            
            if (playerReference.Player.GetButtonDown(continueDialogueAction))
            {
                continueButton.onClick.Invoke();
            }
        }

        /// <summary>
        /// The button is hidden first so the same line can't be continued twice. Unless the canvas
        /// will be cleared, the finished line swaps to its fade text and stays on screen.
        /// </summary>
        public void ContinueDialogue()
        {
            EnableContinueButton(false);
            
            if(!currentDialogueText.ClearCanvasAfter) currentDialogueLine.SwapText(currentDialogueText.DialogueFadeText);
            StartCoroutine(DoContinueDialogue());
        }

        /// <summary>
        /// Example with three entries: after entry 2, nextLine becomes 3, which is past the last
        /// index 2, so the ending runs instead of a new line.
        /// </summary>
        IEnumerator DoContinueDialogue()
        {
            nextLine++;
            if(nextLine > dialogueTexts.Count - 1)
            {
                StartCoroutine(DoEnding());
                yield break;
            }

            if (currentDialogueText.ClearCanvasAfter)
            {
                // The destroy runs when the fade completes. The wait is separate, so a fade still
                // running is completed here, before the new line is added.
                canvasGroup.DOFade(0.0f, clearCanvasDuration).OnComplete(DestroyAllCurrentlyShownLines);
                yield return new WaitForSeconds(waitUntilNewTextDuration);
                canvasGroup.DOKill(true);
            }
            
            // A zero-duration fade restores full opacity, which is needed after a clear has left
            // the canvas at 0.
            canvasGroup.DOFade(1.0f, 0.0f);
            currentDialogueLine = Instantiate(dialogueTexts[nextLine].DialogueTextPrefab.LoadAsset().GetComponent<PrologueDialogueLine>(), dialogueLines.transform);
            var dialogueText = dialogueTexts[nextLine];
            
            ShowText(currentDialogueLine, dialogueText);
            currentShownLines.Add(currentDialogueLine);
        }

        /// <summary>
        /// Runs as the completion callback of the clearing fade; the list is emptied so later
        /// clears don't destroy the same lines again.
        /// </summary>
        private void DestroyAllCurrentlyShownLines()
        {
            foreach (var line in currentShownLines)
            {
                Destroy(line.gameObject);
            }
            currentShownLines.Clear();
        }
        
        /// <summary>
        /// Works like ContinueDialogue, except that the clear flag comes from the choice, and the
        /// line that swaps text is the one that held the choice, because currentDialogueText is
        /// still its text.
        /// </summary>
        void ContinueDialogueAfterChoice(PrologueDialogueChoice dialogueChoice, PrologueDialogueText dialogueText)
        {
            if(!dialogueChoice.ClearCanvasAfter) currentDialogueLine.SwapText(currentDialogueText.DialogueFadeText);
            StartCoroutine(DoContinueDialogueAfterChoice(dialogueChoice, dialogueText));
        }

        IEnumerator DoContinueDialogueAfterChoice(PrologueDialogueChoice dialogueChoice, PrologueDialogueText dialogueText)
        {
            if (dialogueChoice.ClearCanvasAfter)
            {
                canvasGroup.DOFade(0.0f, clearCanvasDuration).OnComplete(DestroyAllCurrentlyShownLines);
                yield return new WaitForSeconds(waitUntilNewTextDuration);
                canvasGroup.DOKill(true);
            }
            
            canvasGroup.DOFade(1.0f, 0.0f);
            currentDialogueLine = Instantiate(dialogueText.DialogueTextPrefab.LoadAsset().GetComponent<PrologueDialogueLine>(), dialogueLines.transform);
            
            ShowText(currentDialogueLine, dialogueText);
            currentShownLines.Add(currentDialogueLine);
        }

        /// <summary>
        /// currentDialogueText is set first because PlayMusicAndSounds reads it. Each line is a new
        /// instance, so only one completion listener is added to it.
        /// </summary>
        private void ShowText(PrologueDialogueLine dialogueLine, PrologueDialogueText dialogueText)
        {
            currentDialogueText = dialogueText;
            dialogueLine.ShowText(dialogueText.DialogueText);
            
            PlayMusicAndSounds();
            
            if (dialogueText.DialogueChoice == null)
            {
                dialogueLine.OnLineCompletedEvent.AddListener(() =>
                {
                    EnableContinueButton(true);
                });
            }
            else
            {
                dialogueLine.OnLineCompletedEvent.AddListener(() =>
                {
                    ShowChoices(dialogueText);
                });
            }
        }

        void EnableContinueButton(bool enable)
        {
            continueButton.gameObject.SetActive(enable);
            canContinue = enable;
            if (enable)
            {
                continueInputPrompts.FadeInInputPrompts();
            }
            else
            {
                continueInputPrompts.FadeOutInputPrompts();
            }
        }
        
        /// <summary>
        /// Each call moves the shared choice buttons to the next position, so the same two buttons
        /// are reused for every choice.
        /// </summary>
        void ShowChoices(PrologueDialogueText dialogueText)
        {
            choiceButtons.SetParent(choiceButtonPositions[choiceIndex], false);
            choiceIndex++;
            
            leftButton.gameObject.SetActive(true);
            leftButton.FadeIn();
            leftButton.SetText(dialogueText.DialogueChoice.LeftChoiceLocalized.GetLocalizedString());
            // The listeners added here are removed when either button is clicked, so a later
            // choice doesn't also run earlier handlers.
            leftButton.GetButton.onClick.AddListener(() =>
            {
                OnLeftButtonClick(dialogueText);
            });

            rightButton.gameObject.SetActive(true);
            rightButton.FadeIn();
            rightButton.SetText(dialogueText.DialogueChoice.RightChoiceLocalized.GetLocalizedString());
            rightButton.GetButton.onClick.AddListener(() =>
            {
                OnRightButtonClick(dialogueText);
            });
            
            dividerFadeInAction.Execute();
        }
        
        /// <summary>
        /// Both buttons lose their listeners, so the button not picked can't later fire for this
        /// choice.
        /// </summary>
        void OnLeftButtonClick(PrologueDialogueText dialogueText)
        {
            choicesShown = false;
            rightButton.GetButton.onClick.RemoveAllListeners();
            leftButton.GetButton.onClick.RemoveAllListeners();
            
            ContinueDialogueAfterChoice(dialogueText.DialogueChoice, dialogueText.DialogueChoice.LeftText);
        }
        
        void OnRightButtonClick(PrologueDialogueText dialogueText)
        {
            choicesShown = false;
            rightButton.GetButton.onClick.RemoveAllListeners();
            leftButton.GetButton.onClick.RemoveAllListeners();
            
            ContinueDialogueAfterChoice(dialogueText.DialogueChoice, dialogueText.DialogueChoice.RightText);
        }

        /// <summary>
        /// This fade has no completion callback, so the shown lines are only hidden and stay in
        /// place.
        /// </summary>
        IEnumerator DoEnding()
        {
            canvasGroup.DOFade(0.0f, clearCanvasDuration);
            yield return new WaitForSeconds(waitUntilEndDuration);
            
            EndMusicAndSounds();
            
            introDone.Value = true;
        }
        #region Musik/Sound

        /// <summary>
        /// Reads only currentDialogueText. If a text both starts and stops the rain, the rain
        /// starts and is then stopped at once.
        /// </summary>
        void PlayMusicAndSounds()
        {
            if (currentDialogueText.ForwardMusic)
            {
                musicSequence.StepForwards();
            }
            
            if (currentDialogueText.PlayRainSound)
            {
                audRain.InstantiatePlaySound();
            }

            if (currentDialogueText.StopRainSound)
            {
                audRain.StopSound();
            }

            if (currentDialogueText.PlayBusArriveSound)
            {
                audBusArrive.InstantiatePlaySound();
            }
        }

        /// <summary>
        /// Stops the wind, rain and arrival sounds and the music, then plays the bus-leave sound.
        /// </summary>
        void EndMusicAndSounds()
        {
            audWind.StopSound();
            audRain.StopSound();
            audBusArrive.StopSound();
            musicSequence.MusicStop();
            audBusLeave.InstantiatePlaySound();
        }
        #endregion

        /// <summary>
        /// Removes the handler added in Start, so the input-mode event no longer calls into this
        /// destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            inputMode.OnInputChanged -= InputChanged;
        }
    }
}
