/*
 * Adds key-driven player features to a scene that already has the player rig, its
 * PlayerInputInitializer, an EyeLidHandlerComponent and the DebugDropDownPanel, each found with
 * FindObjectOfType, so it must run after PlayerRig and PauseMenu. Most key bindings hang on one
 * "Player Keys" object. The controller prompts share one SharedControllerType asset:
 * ControllerTypeSyncer receives it along with the player reference, and two ControllerEnableGroups
 * each get it with their own prompts. The free camera is an inactive template that FreeCamMode on
 * the debug panel switches to and from.
 */
using System.Collections.Generic;
using Chinchillada.Foundation;
using EventSystem.Actions;
using Forgotten;
using Forgotten.DebugBuild;
using Forgotten.EventSystem;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Experimental;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The player's parts on keys: G draws the gaze to the window at (10, 2, 10) and H frees the look; J saves
        /// the pose, K loads it; B blinks and a line is logged once the eyes are closed. The move and zoom tutorial, the
        /// watch (LeftShift), the mouse and gamepad prompts, and the debug panel's "Free Cam" / "Player Cam".</summary>
        public static void Phase1PlayerParts()
        {
            var player = Object.FindObjectOfType<PlayerController>();
            // Relies on the rig's child being named "Main Camera".
            var head = player.transform.Find("Main Camera");
            var reference = EngineHost.GetField<PlayerReferenceAsset>(Object.FindObjectOfType<PlayerInputInitializer>(), "player");
            var keys = new GameObject("Player Keys");

            var window = new GameObject("Window");
            // The window starts inactive; G's action enables it, and with it the AttentionPoint.
            window.SetActive(false);
            window.transform.position = new Vector3(10f, 2f, 10f);
            var printer = window.AddComponent<Printer>();
            var finished = new UnityEvent();
            // When the attention drawing finishes, the window's own Printer prints the line.
            finished.AddListener(() => printer.Print("Something moved behind the window."));
            // The look inputs come from the PlayerInput cache, so they are the same assets the
            // rig's PlayerLook reads.
            Add<AttentionPoint>(window.transform, ("disableLookInput", true), ("attentionDrawingFinished", finished),
                ("lookInputs", new[] { PlayerInput("LookHorizontal"), PlayerInput("LookVertical") }));
            KeyEvent(keys, "Gaze at the window", KeyCode.G, Enable(window, true));
            KeyEvent(keys, "Look freely", KeyCode.H, With(new ClearLookRestrictAction(), ("player", player)));

            // One pose asset is the target of J and the source of K.
            var pose = EngineHost.CreateAsset<PersistentPlayerTransformSo>("PlayerPose");
            KeyEvent(keys, "Save pose", KeyCode.J, With(new SavePlayerTransformAction(), ("player", player), ("target", pose)));
            KeyEvent(keys, "Load pose", KeyCode.K, With(new LoadPlayerTransformAction(), ("player", player), ("source", pose)));

            var eyelids = Object.FindObjectOfType<EyeLidHandlerComponent>();
            var blinked = ScriptableObject.CreateInstance<SharedBool>();
            // A press of B sets the blinked flag and starts a blink with close and open times of
            // 0.5 each.
            KeyEvent(keys, "Blink", KeyCode.B, SetFlag(blinked), With(new BlinkAction(), ("handler", eyelids),
                ("customCloseTime", true), ("customCloseTimeValue", 0.5f), ("customOpenTime", true), ("customOpenTimeValue", 0.5f)));
            // The same blinked flag is passed to the event, whose condition added below also
            // requires the eyes to be Closed.
            var closed = Event("Eyes closed", Log("Your eyes are closed."), blinked);
            closed.Conditions.Add(With(new EyesInStateCondition(), ("handlerComponent", eyelids), ("state", EyeState.Closed)));
            Updater(keys, closed);

            var canvas = UIObject("Hints").AddComponent<Canvas>().transform;
            var tutorial = UIObject("Tutorial", canvas).AddComponent<CanvasGroup>();
            // The tutorial starts fully transparent.
            tutorial.alpha = 0f;
            // A trigger at (0, 1, -6), disabled at the start and handed to Day1Tutorial as
            // moveNoticeCollider.
            var notice = new GameObject("Move Notice").AddComponent<BoxCollider>();
            notice.transform.position = new Vector3(0f, 1f, -6f);
            notice.isTrigger = true;
            notice.enabled = false;
            Add<Day1Tutorial>(tutorial, ("playerReference", reference), ("canvasGroup", tutorial), ("moveNoticeCollider", notice),
                ("movePrompt", Prompt("Move Prompt", tutorial.transform, "Move with W A S D")),
                ("zoomPrompt", Prompt("Zoom Prompt", tutorial.transform, "Hold the right mouse button to zoom")));

            var watch = new GameObject("Watch");
            watch.transform.SetParent(head, false);
            watch.AddComponent<Printer>();
            // Setting lookAtWatch moves Down to Raising, then to Up after 0.5; clearing it moves
            // Up to Lowering and back to Down. The events call Print on this object's Printer
            // during Raising and Lowering.
            watch.AddComponent<Animator>().runtimeAnimatorController = new EngineHost.AnimatorController("Watch").Bool("lookAtWatch")
                .State("Down", loop: true).State("Raising", 0.5f).State("Up", loop: true).State("Lowering", 0.5f)
                .Transition("Down", "Raising", "lookAtWatch").Transition("Raising", "Up").Transition("Up", "Lowering", "!lookAtWatch")
                .Transition("Lowering", "Down").Event("Raising", 0.9f, "Print", "You look at your watch.")
                .Event("Lowering", 0.9f, "Print", "You lower your watch.");
            watch.AddComponent<WatchController>().handAnimator = watch.GetComponent<Animator>();

            // This one asset connects the syncer to both enable groups below.
            var controllerType = EngineHost.CreateAsset<SharedControllerType>("SharedControllerType");
            Add<ControllerTypeSyncer>(keys.transform, ("sharedControllerType", controllerType), ("playerReference", reference));
            var prompts = UIObject("Controller Prompts", canvas);
            var gamepad = Prompt("Gamepad Prompt", prompts.transform, "Press A to use");
            // Holds a condition on the last active controller being a joystick, and logs when it
            // passes.
            var pad = new GameEvent { Name = "Gamepad in use" };
            pad.Conditions.Add(With(new LastActiveControllerTypeCondition(), ("controllerTypes", new List<ControllerType> { ControllerType.Joystick })));
            pad.Actions.Add(Log("A gamepad is in use."));
            Updater(gamepad, pad);
            // Keyboard or mouse shows the mouse prompt; the second group shows the gamepad prompt
            // for a joystick.
            Add<ControllerEnableGroup>(prompts.transform, ("types", new[] { ControllerType.Keyboard, ControllerType.Mouse }),
                ("gameObjects", new[] { Prompt("Mouse Prompt", prompts.transform, "Click to use") }), ("controllerType", controllerType));
            Add<ControllerEnableGroup>(prompts.transform, ("types", new[] { ControllerType.Joystick }),
                ("gameObjects", new[] { gamepad }), ("controllerType", controllerType));

            var prefabs = new GameObject("Free Cam Prefabs");
            // The holder is inactive, so the free cam template never runs on its own.
            prefabs.SetActive(false);
            var freeCam = Child(prefabs, "Free Cam").AddComponent<FreeCam>();
            freeCam.gameObject.AddComponent<Camera>();
            freeCam.tag = "MainCamera";
            // Needs the debug panel from DebugPanel; the FreeCamMode and both buttons go on its
            // object.
            var panel = Object.FindObjectOfType<DebugDropDownPanel>().transform;
            // spawnPosition is the head transform.
            var mode = Add<FreeCamMode>(panel, ("freeCamPrefab", freeCam), ("playerRoot", player.gameObject), ("spawnPosition", head));
            UIObject("Free Cam", panel).AddComponent<Button>().onClick.AddListener(mode.EnableFreeCamMode);
            UIObject("Player Cam", panel).AddComponent<Button>().onClick.AddListener(mode.DisableFreeCamMode);
        }

        /// <summary>A hidden line of hint text.</summary>
        private static GameObject Prompt(string name, Transform parent, string text)
        {
            // Starts hidden, with its hint text already set.
            var prompt = Hidden(name, parent);
            prompt.AddComponent<TextMeshProUGUI>().text = text;
            return prompt;
        }
    }
}
