/*
 * Drives the prologue scene and several standalone components through simulated time and input. It
 * checks shown dialogue text, active objects, animator parameters, started FMOD events and
 * timeline playback speed. Scene tests load "Prologue", advance with EngineHost.Run and read the
 * dialogue through ShownLines. Component tests assemble their objects inside EngineHost.Build and
 * inject private fields with SetField before acting on them. Waits are often chosen just under and
 * just over an expected delay, so each pair of asserts brackets a timing.
 */
using System.Linq;
using Forgotten;
using Forgotten.DataBankSystem;
using Melvilia.Forgotten;
using Runtime;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class PrologueTests : GameTest
    {
        /// <summary>
        /// Collects the text of every TMP_Text under "Dialogue Lines" in hierarchy order, read
        /// through EngineHost.ShownText, so asserts can compare the whole list of lines on screen
        /// at once.
        /// </summary>
        private static string[] ShownLines() =>
            Find<RectTransform>("Dialogue Lines").GetComponentsInChildren<TMP_Text>().Select(EngineHost.ShownText).ToArray();

        /// <summary>
        /// Creates a new PlayerReferenceAsset on each call and initializes it before any component
        /// receives it through SetField.
        /// </summary>
        private static PlayerReferenceAsset PlayerInput()
        {
            var reference = EngineHost.CreateAsset<PlayerReferenceAsset>("ref_PlayerInput");
            reference.Initialize();
            return reference;
        }

        [Fact]
        public void ThePrologueAdvancesLineByLineTakesTheChosenBranchAndEndsWithIntroDone()
        {
            EngineHost.LoadScene("Prologue");
            // Keeps the BankBool instance taken from the dialogue's private field, so later reads
            // of Value see what the dialogue writes at the end.
            var introDone = EngineHost.GetField<BankBool>(Object.FindObjectOfType<PrologueDialogue>(), "introDone");
            // After 4 s only the opening line is up, and the Continue button is shown because the
            // dialogue is waiting for input.
            EngineHost.Run(4f);
            Assert.Equal(new[] { "The last bus is late again." }, ShownLines());
            Assert.True(Find<RectTransform>("Continue").gameObject.activeSelf);

            // Continue hides as soon as it is pressed. The next 12 s bring the narration line with
            // the question, and Continue stays hidden while a choice is pending.
            Press("ContinueDialogue");
            Assert.False(Find<RectTransform>("Continue").gameObject.activeSelf);
            EngineHost.Run(12f);
            Assert.Equal(new[] { "buslate", "Will you wait for it?" }, ShownLines());
            Assert.False(Find<RectTransform>("Continue").gameObject.activeSelf);

            // Choosing Walk replaces the lines with that branch's single line.
            Assert.True(EngineHost.Click("Walk"));
            EngineHost.Run(6f);
            Assert.Equal(new[] { "You pull up your collar." }, ShownLines());
            Assert.True(EngineHost.Click("Continue"));
            EngineHost.Run(4f);
            // After this Continue the new line is the second entry, and introDone is still false
            // one step before the end.
            Assert.Equal("Headlights, at last.", ShownLines()[1]);
            Assert.False(introDone.Value);

            // The last Continue sets introDone, and the four FMOD events must have started in
            // exactly this order over the whole run.
            Assert.True(EngineHost.Click("Continue"));
            EngineHost.Run(6f);
            Assert.True(introDone.Value);
            Assert.Equal(new[] { "event:/Music/Prologue", "event:/Prologue/Rain", "event:/Prologue/BusArrive", "event:/Prologue/BusLeave" },
                EngineHost.FmodStartedEvents);
        }

        [Fact]
        public void APadsSubmitPressesTheFocusedChoiceAndAfterTheMouseNothing()
        {
            EngineHost.LoadScene("Prologue");
            EngineHost.Run(4f);
            Press("ContinueDialogue");
            EngineHost.Run(12f);
            // The joystick and then the mouse are each made the last active controller for one
            // frame, so the mouse ends up as the last one.
            foreach (var controller in new[] { Rewired.ControllerType.Joystick, Rewired.ControllerType.Mouse })
            {
                EngineHost.SetLastActiveController(controller);
                EngineHost.Step(Frame);
            }
            // With the mouse last, Submit leaves the choice lines unchanged a second later.
            Press("Submit");
            EngineHost.Run(1f);
            Assert.Equal(new[] { "buslate", "Will you wait for it?" }, ShownLines());

            // Once the joystick is last again, Submit presses whichever choice has focus, and that
            // branch's line replaces the choice lines.
            EngineHost.SetLastActiveController(Rewired.ControllerType.Joystick);
            EngineHost.Step(Frame);
            Press("Submit");
            EngineHost.Run(6f);
            Assert.Equal(new[] { "You sit down on the bench." }, ShownLines());
        }

        [Fact]
        public void TheTextFaderKeepsTheWordsBetweenPairsOfHashes()
        {
            TMP_Text shown = null;
            TextFadeTester tester = null;
            // Builds a bare TextMeshProUGUI with a TextFadeTester, injecting the target element
            // and the source string "#a##b#", which holds the words a and b between pairs of
            // hashes.
            EngineHost.Build(() =>
            {
                shown = new GameObject("Text").AddComponent<TextMeshProUGUI>();
                tester = shown.gameObject.AddComponent<TextFadeTester>();
                EngineHost.SetField(tester, "textElement", shown);
                EngineHost.SetField(tester, "text", "#a##b#");
            });
            tester.FadeText();
            // After 3.1 s both the stored text and the shown text must be "ab", with every hash
            // removed.
            EngineHost.Run(3.1f);
            Assert.Equal("ab", shown.text);
            Assert.Equal("ab", EngineHost.ShownText(shown));
        }

        [Fact]
        public void TheInteractPromptWaitsItsOwnDelayAfterTheRequest()
        {
            EngineHost.LoadScene("Prologue");
            var tutorial = Object.FindObjectOfType<PrologueBusStopTutorial>();
            var interact = Find<RectTransform>("Interact Prompt").gameObject;
            EngineHost.Run(3f);
            // The mouse moves before the request, and the look prompt stays hidden. The interact
            // delay counts from ShowInteractPrompt, not from scene load: the prompt is hidden at
            // 1.9 s and shown by 2.1 s.
            EngineHost.MoveMouse(new Vector2(10f, 10f));
            tutorial.ShowInteractPrompt();
            EngineHost.Run(1.9f);
            Assert.False(interact.activeSelf);
            EngineHost.Run(0.2f);
            Assert.True(interact.activeSelf);
            Assert.False(Find<RectTransform>("Look Prompt").gameObject.activeSelf);
        }

        [Fact]
        public void BothPromptsAppearAfterTheirOwnDelaysAndLookingHidesOnlyTheLookPrompt()
        {
            EngineHost.LoadScene("Prologue");
            var look = Find<RectTransform>("Look Prompt").gameObject;
            var interact = Find<RectTransform>("Interact Prompt").gameObject;
            // The prompt is requested right at load. Interact shows between 1.9 and 2.1 s, and
            // look shows between 3.9 s (1.9 + 0.2 + 1.8) and 4.1 s.
            Object.FindObjectOfType<PrologueBusStopTutorial>().ShowInteractPrompt();
            EngineHost.Run(1.9f);
            Assert.False(interact.activeSelf);
            EngineHost.Run(0.2f);
            Assert.True(interact.activeSelf);
            EngineHost.Run(1.8f);
            Assert.False(look.activeSelf);
            EngineHost.Run(0.2f);
            Assert.True(look.activeSelf);

            // Moving the mouse hides only the look prompt; the interact prompt and the group's
            // alpha of 1 are kept.
            EngineHost.MoveMouse(new Vector2(10f, 10f));
            EngineHost.Run(1f);
            Assert.False(look.activeSelf);
            Assert.True(interact.activeSelf);
            Assert.Equal(1f, Find<CanvasGroup>("Tutorial Prompts").alpha);
        }

        [Fact]
        public void KnittingInOrderStepsThroughTheStagesAndAWrongActionDoesNot()
        {
            Knitting knitting = null;
            Animator animator = null;
            var done = 0;
            EngineHost.Build(() =>
            {
                animator = new GameObject("Hands").AddComponent<Animator>();
                // This minimal animator has the KnitStage integer, the RightWrong and LeftWrong
                // triggers and a looping Knit state, so stage and trigger changes can be read
                // back.
                animator.runtimeAnimatorController = new EngineHost.AnimatorController("Knitting")
                    .Int("KnitStage").Trigger("RightWrong").Trigger("LeftWrong").State("Knit", loop: true);
                knitting = animator.gameObject.AddComponent<Knitting>();
                knitting.DoneKnitting = new UnityEvent();
                knitting.DoneKnitting.AddListener(() => done++);
                EngineHost.SetField(knitting, "playerReference", PlayerInput());
                EngineHost.SetField(knitting, "animator", animator);
                EngineHost.SetField(knitting, "leftHand", new GameObject("Left Hand").AddComponent<CanvasGroup>());
                EngineHost.SetField(knitting, "rightHand", new GameObject("Right Hand").AddComponent<CanvasGroup>());
                // One audio component per motion, each with its own event path, fills audMotionA,
                // audMotionB and audMotionC, so the started events show which motion played.
                foreach (var motion in new[] { "A", "B", "C" })
                {
                    var audio = animator.gameObject.AddComponent<AudioSourceComponent>();
                    audio.eventRef = "event:/Knitting/Motion" + motion;
                    EngineHost.SetField(knitting, "audMotion" + motion, audio);
                }
            });
            // Starting with action 2 is wrong: the stage stays 0 and the LeftWrong trigger is set,
            // which GetBool reads back.
            Press("KnittingAction2");
            Assert.Equal(0, animator.GetInteger("KnitStage"));
            Assert.True(animator.GetBool("LeftWrong"));

            Press("KnittingAction1");
            Assert.Equal(1, animator.GetInteger("KnitStage"));
            // Action 2 right after a correct step leaves the stage at 1. After 1.6 s it advances
            // to stage 2, and action 3 after another 1.6 s reaches stage 3, starting motions A, B
            // and C in order.
            Press("KnittingAction2");
            Assert.Equal(1, animator.GetInteger("KnitStage"));
            EngineHost.Run(1.6f);
            Press("KnittingAction2");
            Assert.Equal(2, animator.GetInteger("KnitStage"));
            EngineHost.Run(1.6f);
            Press("KnittingAction3");
            Assert.Equal(3, animator.GetInteger("KnitStage"));
            Assert.Equal(new[] { "event:/Knitting/MotionA", "event:/Knitting/MotionB", "event:/Knitting/MotionC" }, EngineHost.FmodStartedEvents);

            // Back fires DoneKnitting exactly once. After that, even a wait followed by action 1
            // leaves the stage at 3.
            Press("Back");
            Assert.Equal(1, done);
            EngineHost.Run(1.6f);
            Press("KnittingAction1");
            Assert.Equal(3, animator.GetInteger("KnitStage"));
        }

        [Fact]
        public void TheCreditsLoadTheMainMenu()
        {
            Credits credits = null;
            EngineHost.Build(() => credits = new GameObject("Credits").AddComponent<Credits>());
            // One frame after TriggerEndCredits, Main Menu is the active scene.
            credits.TriggerEndCredits();
            EngineHost.Step(Frame);
            Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void HoldingSkipPlaysTheCreditsFasterWithAPromptAndReleasingRestoresTheSpeed()
        {
            PlayableDirector director = null;
            CanvasGroup prompt = null;
            EngineHost.Build(() =>
            {
                director = new GameObject("Credits").AddComponent<PlayableDirector>();
                // A 100 s timeline leaves room for every measured stretch, which totals 7.5 s of
                // real time at up to 1.5 times speed.
                director.playableAsset = EngineHost.CreateAsset<PlayableAsset>("Credits Timeline", ("m_Duration", 100.0));
                prompt = new GameObject("Skip Prompt").AddComponent<CanvasGroup>();
                prompt.alpha = 0f;
                var skip = director.gameObject.AddComponent<SkipCredits>();
                EngineHost.SetField(skip, "playerReference", PlayerInput());
                EngineHost.SetField(skip, "inputPromptsCanvas", prompt);
                EngineHost.SetField(skip, "director", director);
            });
            // Returns how far the director's time moved over the given real seconds, so a result
            // of 1.5 from 1 s means playback at 1.5 times speed.
            double Played(float seconds)
            {
                var from = director.time;
                EngineHost.Run(seconds);
                return director.time - from;
            }
            // The last argument of Assert.Equal is the number of decimals both values are rounded
            // to. The 2 used here is tight, while the 1 used after release accepts any value that
            // rounds to 1.0, such as 1.04.
            Assert.Equal(1.0, Played(1f), 2);

            // Holding Interact plays the timeline at 1.5 times speed and raises the prompt to
            // alpha 1.
            EngineHost.SetRewiredButton("Interact", true);
            Assert.Equal(1.5, Played(1f), 2);
            Assert.Equal(1f, prompt.alpha);
            // After release the speed returns to normal, yet the prompt still shows a second later
            // and is gone only after another 2.5 s.
            EngineHost.SetRewiredButton("Interact", false);
            Assert.Equal(1.0, Played(1f), 1);
            Assert.Equal(1f, prompt.alpha);
            EngineHost.Run(2.5f);
            Assert.Equal(0f, prompt.alpha);

            // A pointer held on the Credits object speeds playback the same way, and lifting it
            // restores normal speed.
            EngineHost.PointerDown("Credits");
            Assert.Equal(1.5, Played(1f), 2);
            EngineHost.PointerUp("Credits");
            Assert.Equal(1.0, Played(1f), 2);
        }
    }
}
