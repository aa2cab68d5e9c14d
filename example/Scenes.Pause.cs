/*
 * Builds the pause menu and the debug panel for a scene that already holds a PlayerController with
 * a PlayerLook among its children, and a PlayerInputInitializer that PlayerInput can find.
 * PauseMenu reads the player's five move and look input assets back off those components. It wires
 * a PauseMenuHandler's private fields by name, hooks the menu's buttons and slider to the
 * handler's methods, then passes the same input array to DebugPanel. DebugPanel adds timers, the
 * panel's buttons, a scene list, the console and notifications under the shared canvas. PauseMenu
 * therefore has to run after the player rig is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chinchillada.Foundation;
using Chinchillada.Foundation.UI;
using Forgotten;
using Forgotten.DebugBuild;
using Forgotten.EventSystem;
using Forgotten.UI;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Audio;
using Melvilia.Forgotten.Experimental;
using QFSW.QC;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The pause menu over the scene's player: the "Pause" action opens it and blocks the player's
        /// move and look inputs; "Resume", "Restart", "Main Menu" and the "Volume" slider. In debug builds also the
        /// debug panel ("ToggleDebugPanel"), the scene's timers and the scene list.</summary>
        public static PauseMenuHandler PauseMenu()
        {
            // With no PlayerController in the scene, player is null and the GetComponentInChildren
            // call on the next line throws.
            var player = Object.FindObjectOfType<PlayerController>();
            var look = player.GetComponentInChildren<PlayerLook>();
            // Reads back the InputSo already assigned to a private field, so the menu blocks the
            // exact assets the player's components were given.
            InputSo Read(Object on, string field) => EngineHost.GetField<InputSo>(on, field);
            // Three body inputs, then two look inputs; this one array becomes the handler's
            // blockedInputs, the debug panel's movementGroup and the console's DisableInputAction
            // target.
            var movement = new[]
            {
                Read(player, "horizontalInput"), Read(player, "verticalInput"), Read(player, "sprintInput"),
                Read(look, "horizontalLookInput"), Read(look, "verticalLookInput"),
            };

            var audio = new GameObject("Audio Manager").AddComponent<AudioManager>();
            audio.ambienceRef = "event:/Ambience/Phase 1";
            // Each pair assigns one event path to the audio manager field it names, alongside the
            // ambience path set just above.
            With(audio, ("startBlinkRef", "event:/UI/Blink Start"), ("stopBlinkRef", "event:/UI/Blink Stop"), ("showDotRef", "event:/UI/Show Dot"),
                ("hideDotRef", "event:/UI/Hide Dot"), ("diaOptionShowRef", "event:/UI/Option Show"), ("diaOptionSelectRef", "event:/UI/Option Select"));
            // The same English text goes into every locale; {0} is the format slot for the number
            // of minutes.
            AddStringsInEveryLocale("Pause", new Dictionary<string, string> { ["last saved"] = "Last saved {0} min ago" });

            // This transform parents the cursor, background and menu here, and later the debug
            // panel and the console as well.
            var canvas = UIObject("Pause Canvas").AddComponent<Canvas>().transform;
            var cursor = UIObject("Player Cursor", canvas).AddComponent<CanvasGroup>();
            var background = Hidden("Pause Background", canvas);
            var menu = UIObject("Pause Menu", canvas).AddComponent<CanvasGroup>();
            // The menu starts inactive, so nothing shows until the handler opens it through
            // pauseMenuBase.
            menu.gameObject.SetActive(false);

            var handler = new GameObject("Pause Menu Handler").AddComponent<PauseMenuHandler>();
            EngineHost.SetField(handler, "togglePauseMenu", PlayerInput("Pause"));
            EngineHost.SetField(handler, "blockedInputs", movement);
            // Cursor On unlocks and shows the cursor; Cursor Off uses a default CursorState.
            EngineHost.SetField(handler, "cursorOnAction", CursorAction("Cursor On", new CursorState(CursorLockMode.None, true)));
            EngineHost.SetField(handler, "cursorOffAction", CursorAction("Cursor Off", new CursorState()));
            // Created with no fields set and no reference kept.
            new GameObject("Cursor State").AddComponent<CursorStateInitializer>();
            // The player cursor fades its own canvas group over 0.2.
            EngineHost.SetField(handler, "playerCursor", Add<PlayerCursorHandler>(cursor, ("canvas", cursor), ("fadeParams", new TweenParams { duration = 0.2f })));
            EngineHost.SetField(handler, "inspectableCanvas", InspectionCanvas());
            EngineHost.SetField(handler, "inputMode", new GameObject("Input Mode").AddComponent<InputMode>());
            EngineHost.SetField(handler, "pauseMenuBackground", background);
            EngineHost.SetField(handler, "pauseMenuBase", menu);
            // Fresh events are assigned first so the two logging listeners attach to the instances
            // the handler holds.
            handler.onPause = new UnityEvent();
            handler.onResume = new UnityEvent();
            handler.onPause.AddListener(() => Console.WriteLine("[pause] paused"));
            // Logging the time scale on resume shows in the output whether pausing left it
            // changed.
            handler.onResume.AddListener(() => Console.WriteLine($"[pause] resumed at time scale {Time.timeScale}"));

            // Resume only pops the menu.
            UIObject("Resume", menu.transform).AddComponent<Button>().onClick.AddListener(handler.PopMenu);
            UIObject("Restart", menu.transform).AddComponent<Button>().onClick.AddListener(handler.RestartGame);
            var mainMenu = UIObject("Main Menu", menu.transform).AddComponent<Button>();
            // Listeners run in the order they were added: PopMenu first, then LoadScene on the
            // ChangeScene added to the button's own object.
            mainMenu.onClick.AddListener(handler.PopMenu);
            mainMenu.onClick.AddListener(mainMenu.gameObject.AddComponent<ChangeScene>().LoadScene);
            // The slider's float value goes straight to VolumeSliderCallback; a new Slider's
            // default range is 0 to 1.
            UIObject("Volume", menu.transform).AddComponent<Slider>().onValueChanged.AddListener(handler.VolumeSliderCallback);
            var lastSaved = UIObject("Last Saved", menu.transform).AddComponent<TextMeshProUGUI>();
            // The table and key match the entry added above, so the text resolves in any locale.
            Add<LastSaved>(lastSaved, ("lastSavedText", lastSaved), ("localizedLastSaved", new LocalizedString("Pause", "last saved")));

            // Receives the same movement array; the returned panel is not kept here.
            DebugPanel(canvas, movement);
            return handler;
        }

        /// <summary>The debug panel: the event manager's Executing, the time scale, mute, the running timers of the
        /// scene's "Timers" (key 5 starts the "Alarm"), the scene list ("Scenes") and the notification line; the Quantum
        /// Console, which takes the player's move and look inputs while open.</summary>
        private static DebugDropDownPanel DebugPanel(Transform canvas, InputSo[] movement)
        {
            // Holds a single timer, "Alarm", with a duration of 90.
            var timers = new GameObject("Timers").AddComponent<TimersManager>();
            EngineHost.SetField(timers, "timers", new List<Forgotten.Timer> { With(new Forgotten.Timer(), ("name", "Alarm"), ("duration", 90f)) });
            // Key 5 sets the Alarm to running, with resetToStart set.
            KeyEvent(timers.gameObject, "Start the alarm", KeyCode.Alpha5, With(new SetTimerStateAction(), ("timersManager", timers),
                ("name", "Alarm"), ("state", Forgotten.Timer.State.running), ("resetToStart", true)));

            var panel = UIObject("Debug Panel", canvas);
            // Six children in a fixed order: 0 is the Executing background, 1 the time scale text,
            // 2 the mute cross, 3 and 4 the timer displays, and 5 the notification line; names
            // must stay the same length.
            var items = new GameObject[6];
            var names = new[] { "Executing", "Timescale", "Mute Cross", "Timer 1", "Timer 2", "Notification" };
            for (var i = 0; i < items.Length; i++) items[i] = UIObject(names[i], panel.transform);
            // Select is lazy, so the TimerDisplay components are only added when ToArray runs in
            // the call below; enumerating displays a second time would add them again.
            var displays = new[] { items[3], items[4] }.Select(d => Add<TimerDisplay>(d.transform, ("text", d.AddComponent<TextMeshProUGUI>())));
            // Arguments are evaluated left to right, so the panel's Image exists before
            // GetComponent<Image> looks it up for debugPanel.
            var debug = Add<DebugDropDownPanel>(panel.AddComponent<Image>(),
                ("debugPanel", panel.GetComponent<Image>()), ("panelTransitionSpeedSeconds", 0.3f), ("canvasGroup", panel.AddComponent<CanvasGroup>()),
                ("enabledComponentColor", Color.green), ("disabledComponentColor", Color.red),
                ("movementGroup", movement), ("togglePanel", PlayerInput("ToggleDebugPanel")), ("toggleCursorLock", PlayerInput("ToggleCursorLock")),
                ("executingEventsBackground", items[0].AddComponent<Image>()), ("timescaleText", items[1].AddComponent<TextMeshProUGUI>()),
                ("timeScaleChangeAmount", 0.5f), ("timerDisplays", displays.ToArray()), ("toggleMuteCrossTransform", items[2]));
            // These four buttons call straight into the panel's methods; each time scale press
            // moves it by the 0.5 set above.
            UIObject("Toggle Executing", panel.transform).AddComponent<Button>().onClick.AddListener(debug.ToggleExecuting);
            UIObject("Timescale Up", panel.transform).AddComponent<Button>().onClick.AddListener(debug.TimescaleUp);
            UIObject("Timescale Down", panel.transform).AddComponent<Button>().onClick.AddListener(debug.TimescaleDown);
            UIObject("Mute", panel.transform).AddComponent<Button>().onClick.AddListener(debug.ToggleMuteAudio);

            var scenes = UIObject("Scene Selection", panel.transform);
            var list = UIObject("Scene List", scenes.transform);
            // A hidden template holding a Button, a Label text and a ButtonController; the
            // presenter gets its ButtonController as buttonPrefab and fills the list's transform.
            var prefab = Hidden("Scene Button", list.transform);
            prefab.AddComponent<Button>();
            UIObject("Label", prefab.transform).AddComponent<TextMeshProUGUI>();
            Add<MultipleChoicePresenter>(list.transform, ("buttonPrefab", prefab.AddComponent<ButtonController>()), ("container", list.transform));
            // Build index 0 is left out of the offered scenes.
            var selection = Add<SceneSelectionPanel>(scenes.transform, ("excludedBuildIndices", new List<int> { 0 }));
            UIObject("Scenes", panel.transform).AddComponent<Button>().onClick.AddListener(selection.Show);

            var console = UIObject("Quantum Console", canvas).AddComponent<QuantumConsole>();
            // Opening the console disables the movement inputs; closing it runs an UndoAction
            // aimed at the open event.
            var open = new GameEvent { Name = "Console open" };
            open.Actions.AddRange(new IAction[] { With(new DisableInputAction(), ("actions", movement)), Log("The console takes the player's controls.") });
            var close = new GameEvent { Name = "Console closed" };
            close.Actions.AddRange(new IAction[] { With(new UndoAction(), ("undoable", open)), Log("The console gives the controls back.") });
            // Ties the console to the open and close events.
            With(console.gameObject.AddComponent<QuantumConsoleEvents>(), ("console", console), ("activateEvent", open), ("deactivateEvent", close));

            // The notification line reads from this shared "Notifications" asset.
            var tribune = EngineHost.CreateAsset<StringTribuneReference>("Notifications");
            Add<NotificationPanel>(items[5].transform, ("textElement", items[5].AddComponent<TextMeshProUGUI>()), ("reference", tribune));
            return debug;
        }
    }
}
