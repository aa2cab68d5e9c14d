using System;
using System.Collections;
using System.Collections.Generic;
using Chinchillada;
using Dialogue;
using Febucci.UI;
using Forgotten;
using Forgotten.EventSystem;
using TMPro;
using UI.Yarn;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;
using Yarn.Unity;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        public const string TalkScript = @"title: Start
---
Is someone there?
<<setAnimation Narrator trigger Turn set>>
<<playFade Dusk Dark>>
<<triggerTimeline Evening>>
Ah, it's you. Will you stay a while?
-> Stay
    <<choose stay>>
    <<log Narrator ""You pull up a chair."">>
    <<playDitherClip Dusk Light Slow """">>
    Good. The kettle is on.
-> Go
    <<choose go>>
    <<setCanvas 1>>
    Another time, then.
    <<clearCanvas 1>>
    <<setCanvas 0>>
    The door closes behind you.
===";

        /// <summary>Phase 1's talk: T starts it; each line prints as `[dialogue] …` as it types out, "Continue" goes
        /// on, an option is clicked by its text (`[dialogue] chose …`); once it is done, the room is quiet. The narrator
        /// turns (an animation event logs it); `<<choose>>` saves "stay" for the Prologue; "go" has no action and is logged;
        /// "Go"'s line is on the side panel.</summary>
        public static void Phase1Dialogue()
        {
            var talk = DialogueRig(EngineHost.YarnProgram("Talk", TalkScript));
            var narrator = new GameObject("Narrator").AddComponent<Animator>();
            narrator.runtimeAnimatorController = new EngineHost.AnimatorController("Narrator").Trigger("Turn").State("Idle", loop: true)
                .State("Turning").Transition("Idle", "Turning", "Turn").Event("Turning", 0f, "Log", "The narrator turns to you.");
            narrator.gameObject.AddComponent<AnimatorYarnCommands>();
            Add<DialogueChoiceActor>(narrator, ("saveChoice", true), ("selectedParameter", TalkChoice()),
                ("actions", new Dictionary<string, IAction> { ["stay"] = Log("The kettle starts to sing.") }));
            KeyEvent(new GameObject("Talk"), "Talk", KeyCode.T, talk);
            TalkSetting(EngineHost.GetField<DialogueRunnerWrapper>(talk, "dialogueRunner").GetComponent<DialogueRunner>());
            var done = new IsDialogueDoneCondition();
            EngineHost.SetField(done, "dialogueInstance", EngineHost.GetField<DialogueInstance>(talk, "dialogue"));
            var quiet = new GameEvent { Name = "After the talk" };
            quiet.Conditions.Add(done);
            quiet.Actions.Add(Log("The room is quiet again."));
            Updater(new GameObject("After the talk"), quiet);
        }

        /// <summary>What the talk's commands reach: the "Dusk" screen whose material's _Dither fades (`<<playFade>>`,
        /// `<<playDitherClip>>`), the "Talk Timeline" director (`<<triggerTimeline Evening>>`); and the options in the room,
        /// "Stay" 45° to the left and "Go" 45° to the right, selected by looking at them and pressed by ContinueDialogue.</summary>
        private static void TalkSetting(DialogueRunner runner)
        {
            var screen = new GameObject("Dusk");
            var material = new Material(Shader.Find("Dither")) { name = "Dusk" };
            material.SetFloat("_Dither", 0f);
            screen.AddComponent<MeshRenderer>().material = material;
            With(screen.AddComponent<DitherClipRunner>(), ("material", material),
                ("clips", new SerializableDictionary<string, float> { ["Dark"] = 1f, ["Light"] = 0f }),
                ("durations", new SerializableDictionary<string, float> { ["Slow"] = 2f }));
            screen.AddComponent<DitherYarnCommands>();
            var playables = EngineHost.CreateAsset<PlayableAssetCollection>("Talk Timelines",
                ("playableAssetsByKey", new SerializableDictionary<string, PlayableAsset> { ["Evening"] = EngineHost.CreateAsset<PlayableAsset>("Evening", ("m_Duration", 10.0)) }));
            var director = With(new GameObject("Talk Timeline").AddComponent<PlayableDirector>(), ("m_PlayOnAwake", false));
            With(runner.gameObject.AddComponent<YarnTimelineCommands>(), ("runner", runner), ("playables", playables), ("director", director));

            var options = new List<Button>();
            foreach (var (name, x) in new[] { ("Main Panel Option 1", -2f), ("Main Panel Option 2", 2f) })
            {
                var button = GameObject.Find(name);
                button.transform.position = new Vector3(x, 1.7f, 2f);
                button.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.2f, 0.05f);
                options.Add(button.GetComponent<Button>());
            }
            InputEventSystem("ContinueDialogue");
            var camera = Object.FindObjectOfType<PlayerController>().GetComponentInChildren<Camera>();
            With(camera.gameObject.AddComponent<OptionSelector>(), ("cam", camera), ("options", options.ToArray()), ("sphereCastRadius", 0.1f),
                ("continueDialogueActions", new[] { PlayerInput("ContinueDialogue") }), ("onObjectSelected", new UnityEvent<Button>()),
                ("onObjectDeselected", new UnityEvent<Button>()));
        }

        /// <summary>The scene's Event System with Rewired's input module, which submits the selection on that action.</summary>
        private static void InputEventSystem(string submitAction)
        {
            var events = new GameObject("Event System");
            events.AddComponent<UnityEngine.EventSystems.EventSystem>();
            With(events.AddComponent<RewiredStandaloneInputModule>(), ("m_SubmitButton", submitAction));
        }

        /// <summary>A DialogueRunner whose UI is the dispatch over "Main Panel" (the default, canvas "0") and "Side Panel" (canvas
        /// "1"), each with its "Continue" button, shown while a line waits, and the action that starts the program's "Start" node.</summary>
        public static StartDialogueAction DialogueRig(YarnProgram program)
        {
            var root = new GameObject("Dialogue Runner");
            var runner = root.AddComponent<DialogueRunner>();
            runner.startAutomatically = false;
            var wrapper = root.AddComponent<DialogueRunnerWrapper>();
            root.AddComponent<CanvasYarnCommands>();
            var canvas = UIObject("Dialogue Canvas", root.transform);
            canvas.AddComponent<Canvas>();
            var dispatch = (DialogueUIBase)canvas.AddComponent(Type.GetType("Dialogue.DialogueUIDispatch, Assembly-CSharp"));
            runner.dialogueUI = dispatch;
            var main = Panel("Main Panel", canvas.transform, "dialogue");
            EngineHost.SetField(dispatch, "defaultDialogueUI", main);
            var mainProvider = main.gameObject.AddComponent<DialogueUIProvider>();
            EngineHost.SetField(mainProvider, "canvasName", "0");
            var side = Panel("Side Panel", canvas.transform, "side panel");
            var provider = side.gameObject.AddComponent<DialogueUIProvider>();
            EngineHost.SetField(provider, "canvasName", "1");

            var instance = new GameObject("Dialogue").AddComponent<DialogueInstance>();
            instance.transform.SetParent(root.transform);
            EngineHost.SetField(instance, "dialogueScript", program);
            var start = new StartDialogueAction();
            EngineHost.SetField(start, "dialogue", instance);
            EngineHost.SetField(start, "canvasProfile", Profile(mainProvider, provider));
            EngineHost.SetField(start, "dialogueRunner", wrapper);
            return start;
        }

        /// <summary>The choice the talk saves and the Prologue loads, in the scene's save file.</summary>
        private static AutoSaveValue<string> TalkChoice() => With(new AutoSaveValue<string>(), ("key", "talk_choice"), ("saveLoader", SaveLoader()));

        private static DialoguePanel Panel(string name, Transform parent, string tag)
        {
            var panel = UIObject(name, parent);
            var line = UIObject(name + " Line", panel.transform).AddComponent<TextMeshProUGUI>();
            line.gameObject.AddComponent<TextAnimator>();
            var typewriter = line.gameObject.AddComponent<ForgottenTextAnimatorPlayer>();
            typewriter.onTypewriterStart.AddListener(() => Console.WriteLine($"[{tag}] " + line.text));
            var next = UIObject("Continue", panel.transform).AddComponent<Button>();
            var options = new Button[2];
            for (var i = 0; i < options.Length; i++)
            {
                options[i] = UIObject($"{name} Option {i + 1}", panel.transform).AddComponent<Button>();
                var label = UIObject("Label", options[i].transform).AddComponent<TextMeshProUGUI>();
                options[i].onClick.AddListener(() => Console.WriteLine("[dialogue] chose " + label.text));
            }
            var ui = panel.AddComponent<DialoguePanel>();
            EngineHost.SetField(ui, "lineText", line);
            EngineHost.SetField(ui, "typewriter", typewriter);
            EngineHost.SetField(ui, "continueButton", next);
            EngineHost.SetField(ui, "optionButtons", options);
            return ui;
        }

        /// <summary>The profile's providers: a list of an internal interface, as the scene file's data holds it.</summary>
        private static CanvasProfile Profile(params DialogueUIProvider[] providers)
        {
            var type = typeof(List<>).MakeGenericType(typeof(DialogueUIProvider).GetInterface("IDialogueUIProvider"));
            var list = (IList)Activator.CreateInstance(type);
            foreach (var provider in providers) list.Add(provider);
            var profile = new CanvasProfile();
            EngineHost.SetField(profile, "providers", list);
            return profile;
        }
    }
}
