/*
 * Builds the prologue bus stop scene, which uses its own player reference rather than PlayerRig's.
 * String entries go into the "Prologue" table for every locale, and a PrologueDialogue is wired
 * with three text assets, two choice buttons, cursor actions, music and sounds. A delayed event on
 * a separate host starts it. Finishing the talk sets the introDone flag, which enables the
 * inactive knitting, and knitting's DoneKnitting activates the inactive credits. A coroutine
 * echoes each typed-out line to the console.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EventSystem.Actions;
using Febucci.UI;
using Forgotten;
using Forgotten.DataBankSystem;
using Forgotten.EventSystem;
using Melvilia.Forgotten;
using TMPro;
using UI.Yarn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Shared by the string entries, the line prefab asset and every LocalizedString built
        /// below.
        /// </summary>
        public const string PrologueTable = "Prologue";

        /// <summary>Key → (line, fade text: the `#…#` words stay).</summary>
        private static readonly Dictionary<string, (string line, string fade)> PrologueLines = new Dictionary<string, (string, string)>
        {
            // Each key yields two table entries in PrologueDialogue: "late" holds the line and
            // "late fade" holds the marked text.
            ["late"] = ("The last bus is late again.", "The last #bus# is #late# again."),
            ["wait"] = ("Will you wait for it?", "Will you #wait# for it?"),
            ["bench"] = ("You sit down on the bench.", "You sit down on the #bench#."),
            ["collar"] = ("You pull up your collar.", "You pull up your #collar#."),
            ["lights"] = ("Headlights, at last.", "#Headlights#, at last."),
        };

        /// <summary>The bus stop: the look prompt after 4 s without looking; a second in, the prologue talk starts.
        /// Each line prints as `[prologue] …`; "Continue" (or the ContinueDialogue action) goes on, "Wait" / "Walk"
        /// choose; at the end introDone is set and "The bus pulls away." is logged. A talk choice saved in Phase 1 is remembered.</summary>
        public static void Prologue()
        {
            // Must exist before PrologueDialogue calls PlayerInput, which looks up this
            // initializer to choose the cached inputs.
            var reference = EngineHost.CreateAsset<PlayerReferenceAsset>("ref_PlayerInput");
            EngineHost.SetField(new GameObject("Player Input").AddComponent<PlayerInputInitializer>(), "player", reference);
            var inputMode = new GameObject("Input Mode").AddComponent<InputMode>();

            var prompts = UIObject("Tutorial Prompts").AddComponent<CanvasGroup>();
            // The tutorial prompts start transparent.
            prompts.alpha = 0;
            var tutorial = prompts.gameObject.AddComponent<PrologueBusStopTutorial>();
            With(tutorial, ("playerReference", reference), ("inputMode", inputMode), ("canvasGroup", prompts),
                ("lookPrompt", Hidden("Look Prompt", prompts.transform)), ("interactPrompt", Hidden("Interact Prompt", prompts.transform)));

            var dialogue = PrologueDialogue(reference, inputMode, tutorial);
            var host = new GameObject("Prologue Start");
            var delay = host.AddComponent<ActionDelay>();
            // The delay runs StartDialogue; the dialogue is fully wired by the call above before
            // this hook is set.
            EngineHost.SetField(delay, "action", Calls(dialogue.StartDialogue));
            Updater(host, Event("Start the prologue", delay));
            // Loads the saved TalkChoice parameter; only the "stay" value has an action, a log
            // line.
            Add<ChoiceActor>(new GameObject("Remembered Choice").transform, ("loadChoice", true), ("selectedParameter", TalkChoice()),
                ("actions", new Dictionary<string, IAction> { ["stay"] = Log("You think of the kettle: you stayed for tea.") }));
        }

        /// <summary>While the choices show, the input mode focuses the left one (a gamepad), which the event system's module
        /// presses on the pad's Submit, or clears the focus (mouse and keyboard), and the pad's simulated cursor follows the
        /// last used device; the continue button asks for the tutorial's interact prompt while it shows.</summary>
        private static PrologueDialogue PrologueDialogue(PlayerReferenceAsset reference, InputMode inputMode, PrologueBusStopTutorial tutorial)
        {
            // With the five line pairs added by the loop, the table gets 12 entries.
            var entries = new Dictionary<string, string> { ["choice wait"] = "Wait", ["choice walk"] = "Walk" };
            foreach (var (key, (line, fade)) in PrologueLines)
            {
                entries[key] = line;
                entries[key + " fade"] = fade;
            }
            AddStringsInEveryLocale(PrologueTable, entries);

            var canvas = UIObject("Prologue Canvas").AddComponent<CanvasGroup>();
            InputEventSystem("Submit");
            var lines = UIObject("Dialogue Lines", canvas.transform);
            // Registers the "line prefab" asset that each PrologueText's LocalizedGameObject
            // names.
            LinePrefab();

            var root = new GameObject("Prologue Dialogue");
            var dialogue = root.AddComponent<PrologueDialogue>();
            // The printing coroutine runs on the dialogue component, so it lives as long as that
            // component stays active.
            dialogue.StartCoroutine(PrintLines(lines.transform));
            // Continue starts hidden; because onEnable and onDisable drive the interact prompt,
            // showing or hiding the button shows or fades that prompt.
            var next = Hidden("Continue", canvas.transform).AddComponent<Button>();
            next.onClick.AddListener(dialogue.ContinueDialogue);
            var prompting = Callbacks(next.gameObject, new UnityEvent());
            prompting.onEnable.AddListener(tutorial.ShowInteractPrompt);
            prompting.onDisable.AddListener(tutorial.FadeOutInteractPrompt);
            var nextPrompt = UIObject("Continue Prompt", canvas.transform).AddComponent<CanvasGroup>();
            var choices = UIObject("Choice Buttons", canvas.transform);
            var cursorImage = Hidden("Simulated Cursor", canvas.transform);
            With(canvas.gameObject.AddComponent<SimulatedMouseCursor>(), ("horizontalAction", PlayerInput("CursorHorizontal")),
                ("verticalAction", PlayerInput("CursorVertical")), ("submitAction", PlayerInput("Submit")), ("cursorImage", cursorImage.GetComponent<RectTransform>()));
            // The same two cursor actions go to the simulated cursor and to the dialogue.
            var cursorOn = CursorAction("Prologue Cursor On", new CursorState(CursorLockMode.None, true));
            var cursorOff = CursorAction("Prologue Cursor Off", new CursorState());
            var simulated = Add<PrologueSimulatedCursor>(canvas.transform, ("movementActions", new[] { PlayerInput("LookHorizontal"), PlayerInput("LookVertical") }),
                ("toggleCursorOnAction", cursorOn), ("toggleCursorOffAction", cursorOff));
            var left = ChoiceButton("Left Choice", choices.transform);
            var right = ChoiceButton("Right Choice", choices.transform);
            // Each choice button also hides the simulated mouse; this runs after the log listener
            // ChoiceButton added first.
            foreach (var button in new[] { left, right })
                button.GetButton.onClick.AddListener(simulated.HideMouse);
            // One BankBool instance serves as the dialogue's introDone and as the flag passed to
            // the "Intro done" event.
            var intro = ScriptableObject.CreateInstance<BankBool>();
            intro.name = "introDone";
            var done = Event("Intro done", Log("The bus pulls away."), intro);
            // Enabling the knitting root is the event's second action, after the log.
            done.Actions.Add(Enable(Knitting(reference), true));
            Updater(new GameObject("After the prologue"), done);

            var music = root.AddComponent<MusicSequencer>();
            EngineHost.SetField(music, "musicRef", "event:/Music/Prologue");
            // Three texts: "late" forwards the music and starts rain; "wait" carries the
            // wait-or-walk choice; "lights" forwards the music and plays the bus arriving. The
            // divider fade-in is a zero-delay ActionDelay on the choices that calls
            // ChoicesShown(true), CheckInput and ShowMouse in that order.
            With(dialogue, ("playerReference", reference), ("inputMode", inputMode), ("dialogueLines", lines),
                ("dialogueTexts", new List<PrologueDialogueText>
                    { PrologueText("late", forwardMusic: true, rain: true), PrologueText("wait", Choice()), PrologueText("lights", forwardMusic: true, bus: true) }),
                ("choiceButtonPositions", new List<Transform> { UIObject("Choice Anchor", canvas.transform).transform }),
                ("continueButton", next), ("continueInputPrompts", With(nextPrompt.gameObject.AddComponent<InputPrompts>(), ("canvasGroup", nextPrompt))),
                ("leftButton", left), ("rightButton", right), ("hideCursorAction", cursorOff), ("showCursorAction", cursorOn),
                ("dividerFadeInAction", Delay(choices, () => dialogue.ChoicesShown(true), dialogue.CheckInput, simulated.ShowMouse)),
                ("choiceButtons", choices.transform), ("canvasGroup", canvas), ("introDone", intro),
                ("waitUntilNewTextDuration", 2.5f),
                ("musicSequence", music), ("audWind", Sound(root, "Wind")), ("audRain", Sound(root, "Rain")),
                ("audBusArrive", Sound(root, "BusArrive")), ("audBusLeave", Sound(root, "BusLeave")));
            return dialogue;
        }

        /// <summary>On the bus, knitting (inactive until the talk is done): the KnittingAction1, 2, 3 presses in turn, each
        /// shown by its hand's prompt ("Left Hand", "Right Hand") and sounding; a wrong press makes the hands fumble (an
        /// animation event's sound). Back is DoneKnitting: the credits, with the scattering puzzle, start.</summary>
        private static GameObject Knitting(PlayerReferenceAsset reference)
        {
            // The root stays inactive until the intro's event enables it.
            var root = new GameObject("Knitting");
            root.SetActive(false);
            var hands = Child(root, "Hands").AddComponent<Animator>();
            // Either wrong trigger moves Knit to Fumble, which returns to Knit after 0.5; at the
            // start of Fumble the event calls InstantiatePlaySound on the hands object, where the
            // fumble sound component sits.
            hands.runtimeAnimatorController = new EngineHost.AnimatorController("Knitting").Int("KnitStage").Trigger("RightWrong").Trigger("LeftWrong")
                .State("Knit", loop: true).State("Fumble", 0.5f).Transition("Knit", "Fumble", "RightWrong").Transition("Knit", "Fumble", "LeftWrong")
                .Transition("Fumble", "Knit").Event("Fumble", 0f, "InstantiatePlaySound");
            hands.gameObject.AddComponent<AudioSourceComponent>().eventRef = "event:/Prologue/Fumble";
            var prompts = UIObject("Knitting Prompts");
            // Each hand prompt is a canvas group under "Knitting Prompts" that starts at alpha 0.
            CanvasGroup Hand(string name) => With(UIObject(name, prompts.transform).AddComponent<CanvasGroup>(), ("alpha", 0f));
            var knitting = Add<Knitting>(root.transform, ("playerReference", reference), ("animator", hands), ("leftHand", Hand("Left Hand")),
                ("rightHand", Hand("Right Hand")), ("audMotionA", Sound(root, "KnitA")), ("audMotionB", Sound(root, "KnitB")), ("audMotionC", Sound(root, "KnitC")));
            // A fresh event is assigned before the listener so the credits hook attaches to the
            // instance knitting holds.
            knitting.DoneKnitting = new UnityEvent();
            // The credits are built now but stay inactive until DoneKnitting fires.
            var credits = Credits(reference);
            knitting.DoneKnitting.AddListener(() => credits.SetActive(true));
            return root;
        }

        /// <summary>The credits (inactive until knitting is done): a timeline of a minute that holding Interact plays at 1.5×
        /// with the "Skip Prompt" shown, a puzzle whose pieces scatter every 2 s, and "Back to Menu", which loads the menu.</summary>
        private static GameObject Credits(PlayerReferenceAsset reference)
        {
            var credits = UIObject("Credits");
            credits.SetActive(false);
            // The timeline asset is given a duration of 60.0.
            var director = With(credits.AddComponent<PlayableDirector>(), ("m_PlayableAsset",
                EngineHost.CreateAsset<PlayableAsset>("Credits Timeline", ("m_Duration", 60.0))));
            With(credits.AddComponent<SkipCredits>(), ("playerReference", reference), ("director", director),
                ("inputPromptsCanvas", With(UIObject("Skip Prompt", credits.transform).AddComponent<CanvasGroup>(), ("alpha", 0f))));
            // The button calls TriggerEndCredits on a Credits component added to the same root.
            UIObject("Back to Menu", credits.transform).AddComponent<Button>().onClick.AddListener(credits.AddComponent<Credits>().TriggerEndCredits);
            var puzzle = Add<PuzzleScrambler>(Child(credits, "Puzzle").transform, ("scatterFactor", 0.5f), ("pieces", new List<PuzzlePiece>()));
            // Lays four pieces on a 2×2 grid with x = i % 2 and z = i / 2: piece 1 at (0, 0, 0), 2
            // at (1, 0, 0), 3 at (0, 0, 1), 4 at (1, 0, 1).
            for (var i = 0; i < 4; i++) Child(puzzle.gameObject, "Piece " + (i + 1)).transform.localPosition = new Vector3(i % 2, 0f, i / 2);
            return credits;
        }

        /// <summary>The line prefab, kept inactive.</summary>
        private static void LinePrefab()
        {
            var prefabs = new GameObject("Prologue Prefabs");
            // An inactive holder keeps the line template from running in the scene.
            prefabs.SetActive(false);
            var text = UIObject("Prologue Line", prefabs.transform).AddComponent<TextMeshProUGUI>();
            var typewriter = text.gameObject.AddComponent<ForgottenTextAnimatorPlayer>();
            var line = With(text.gameObject.AddComponent<PrologueDialogueLine>(), ("text", text), ("textAnimator", text.GetComponent<TextAnimator>()),
                ("textAnimatorPlayer", typewriter), ("rectTransform", text.transform));
            line.OnLineCompletedEvent = new UnityEvent();
            // The same object is registered under "line prefab" for each available locale, so the
            // reference resolves whichever locale is chosen.
            foreach (var locale in LocalizationSettings.AvailableLocales.Locales)
                EngineHost.AddAsset(PrologueTable, "line prefab", locale.Identifier.Code, text.gameObject);
        }

        /// <summary>The host's print: each line once it has typed out.</summary>
        private static IEnumerator PrintLines(Transform lines)
        {
            // Remembers the last child printed, so a line is written once even though it stays
            // doneAnimating on later frames.
            Transform printed = null;
            while (true)
            {
                // Only the newest child is checked; if two lines appear before the earlier one
                // finishes typing, the earlier one is never printed.
                var last = lines.childCount > 0 ? lines.GetChild(lines.childCount - 1) : null;
                if (last != null && last != printed && last.GetComponent<ForgottenTextAnimatorPlayer>().doneAnimating)
                    Console.WriteLine("[prologue] " + (printed = last).GetComponent<TMP_Text>().text);
                yield return null;
            }
        }

        /// <summary>
        /// The keys match the table: for "bench" the asset reads "bench" and "bench fade", and
        /// every text uses the shared line prefab.
        /// </summary>
        private static PrologueDialogueText PrologueText(string key, PrologueDialogueChoice choice = null, bool forwardMusic = false, bool rain = false, bool bus = false)
        {
            var prefab = new LocalizedGameObject();
            prefab.SetReference(PrologueTable, "line prefab");
            return EngineHost.CreateAsset<PrologueDialogueText>(key, ("dialogueTextPrefab", prefab),
                ("dialogueTextLocalized", new LocalizedString(PrologueTable, key)), ("dialogueFadeTextLocalized", new LocalizedString(PrologueTable, key + " fade")),
                ("dialogueChoice", choice), ("forwardMusic", forwardMusic), ("playRainSound", rain), ("playBusArriveSound", bus));
        }

        /// <summary>
        /// Left is "Wait", which leads to the bench line; right is "Walk", which leads to the
        /// collar line; the canvas is cleared after the choice.
        /// </summary>
        private static PrologueDialogueChoice Choice() => EngineHost.CreateAsset<PrologueDialogueChoice>("Wait or walk",
            ("leftChoiceLocalized", new LocalizedString(PrologueTable, "choice wait")), ("rightChoiceLocalized", new LocalizedString(PrologueTable, "choice walk")),
            ("leftText", PrologueText("bench")), ("rightText", PrologueText("collar")), ("clearCanvasAfter", true));

        private static PrologueDialogueButton ChoiceButton(string name, Transform parent)
        {
            var button = UIObject(name, parent).AddComponent<Button>();
            var label = UIObject("Label", button.transform).AddComponent<TextMeshProUGUI>();
            // Logs the label's text as it reads at click time.
            button.onClick.AddListener(() => Console.WriteLine("[prologue] chose " + label.text));
            Callbacks(button.gameObject, Said($"[prologue] {name} selected"));
            return With(button.gameObject.AddComponent<PrologueDialogueButton>(), ("button", button), ("buttonText", label), ("fadeInAction", Delay(button.gameObject)));
        }

        private static ButtonCallbacks Callbacks(GameObject button, UnityEvent onSelected)
        {
            // All four events are set to non-null instances; only onSelected is taken from the
            // caller.
            var callbacks = button.AddComponent<ButtonCallbacks>();
            (callbacks.onSelected, callbacks.onDeselected) = (onSelected, new UnityEvent());
            (callbacks.onEnable, callbacks.onDisable) = (new UnityEvent(), new UnityEvent());
            return callbacks;
        }

        /// <summary>A fade-in with nothing to show in the host: an ActionDelay of a UnityEventAction making those calls.</summary>
        private static ActionDelay Delay(GameObject host, params UnityAction[] calls)
        {
            var delay = host.AddComponent<ActionDelay>();
            EngineHost.SetField(delay, "action", Calls(calls));
            // A delay of zero, so the calls run as soon as the ActionDelay fires.
            EngineHost.SetField(delay, "delay", 0f);
            return delay;
        }

        private static AudioSourceComponent Sound(GameObject host, string name)
        {
            // For "Wind" this makes a child "audWind" that plays "event:/Prologue/Wind".
            var source = new GameObject("aud" + name).AddComponent<AudioSourceComponent>();
            source.transform.SetParent(host.transform, false);
            source.eventRef = "event:/Prologue/" + name;
            return source;
        }
    }
}
