using System.Collections.Generic;
using Chinchillada.Foundation;
using EventSystem.Actions;
using Forgotten;
using Forgotten.EventSystem;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Experimental;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The player's parts on keys: G draws the gaze to the window at (10, 2, 10) and H frees the look; J saves
        /// the pose, K loads it; B blinks and a line is logged once the eyes are closed.</summary>
        public static void Phase1PlayerParts()
        {
            var player = Object.FindObjectOfType<PlayerController>();
            var head = player.transform.Find("Main Camera");
            var reference = EngineHost.GetField<PlayerReferenceAsset>(Object.FindObjectOfType<PlayerInputInitializer>(), "player");
            var keys = new GameObject("Player Keys");

            var window = new GameObject("Window");
            window.SetActive(false);
            window.transform.position = new Vector3(10f, 2f, 10f);
            var printer = window.AddComponent<Printer>();
            var finished = new UnityEvent();
            finished.AddListener(() => printer.Print("Something moved behind the window."));
            Add<AttentionPoint>(window.transform, ("disableLookInput", true), ("attentionDrawingFinished", finished),
                ("lookInputs", new[] { PlayerInput("LookHorizontal"), PlayerInput("LookVertical") }));
            KeyEvent(keys, "Gaze at the window", KeyCode.G, Enable(window, true));
            KeyEvent(keys, "Look freely", KeyCode.H, With(new ClearLookRestrictAction(), ("player", player)));

            var pose = EngineHost.CreateAsset<PersistentPlayerTransformSo>("PlayerPose");
            KeyEvent(keys, "Save pose", KeyCode.J, With(new SavePlayerTransformAction(), ("player", player), ("target", pose)));
            KeyEvent(keys, "Load pose", KeyCode.K, With(new LoadPlayerTransformAction(), ("player", player), ("source", pose)));

            var eyelids = Object.FindObjectOfType<EyeLidHandlerComponent>();
            var blinked = ScriptableObject.CreateInstance<SharedBool>();
            KeyEvent(keys, "Blink", KeyCode.B, SetFlag(blinked), With(new BlinkAction(), ("handler", eyelids),
                ("customCloseTime", true), ("customCloseTimeValue", 0.5f), ("customOpenTime", true), ("customOpenTimeValue", 0.5f)));
            var closed = Event("Eyes closed", Log("Your eyes are closed."), blinked);
            closed.Conditions.Add(With(new EyesInStateCondition(), ("handlerComponent", eyelids), ("state", EyeState.Closed)));
            Updater(keys, closed);
        }
    }
}
