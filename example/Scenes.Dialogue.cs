using System;
using System.Collections;
using System.Collections.Generic;
using Dialogue;
using Febucci.UI;
using Forgotten;
using Forgotten.EventSystem;
using TMPro;
using UI.Yarn;
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity;

namespace Example
{
    public static partial class Scenes
    {
        public const string TalkScript = @"title: Start
---
Is someone there?
<<setAnimation Narrator trigger Turn set>>
Ah, it's you. Will you stay a while?
-> Stay
    <<choose stay>>
    <<log Narrator ""You pull up a chair."">>
    Good. The kettle is on.
-> Go
    <<choose go>>
    <<setCanvas 1>>
    Another time, then.
    <<clearCanvas 1>>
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
            var done = new IsDialogueDoneCondition();
            EngineHost.SetField(done, "dialogueInstance", EngineHost.GetField<DialogueInstance>(talk, "dialogue"));
            var quiet = new GameEvent { Name = "After the talk" };
            quiet.Conditions.Add(done);
            quiet.Actions.Add(Log("The room is quiet again."));
            Updater(new GameObject("After the talk"), quiet);
        }

        /// <summary>A DialogueRunner whose UI is the dispatch over "Main Panel" (the default) and "Side Panel" (canvas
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
            var side = Panel("Side Panel", canvas.transform, "side panel");
            var provider = side.gameObject.AddComponent<DialogueUIProvider>();
            EngineHost.SetField(provider, "canvasName", "1");

            var instance = new GameObject("Dialogue").AddComponent<DialogueInstance>();
            instance.transform.SetParent(root.transform);
            EngineHost.SetField(instance, "dialogueScript", program);
            var start = new StartDialogueAction();
            EngineHost.SetField(start, "dialogue", instance);
            EngineHost.SetField(start, "canvasProfile", Profile(provider));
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
