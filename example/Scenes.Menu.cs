/*
 * Builds the main menu: an audio manager with ambience and blink sounds, an input mode, a
 * controller with a blink animator and cursor actions, and a canvas with Start, Quit, settings and
 * saving. The blink controller moves from EyesAreClosed to EyesAreOpen in 0.3 s while
 * isOpeningEyes is true, and back in 0.5 s when it is false. After the panels are built, each
 * button found under the canvas gets auto-select, hover growth and a logged selection.
 */
using Chinchillada.UI;
using DG.Tweening;
using Forgotten;
using Forgotten.EventSystem;
using Forgotten.UI;
using Melvilia.Forgotten;
using Melvilia.Forgotten.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The menu opens the eyes on Start; Start and Quit close them first, Start stopping the menu's music at once.
        /// Pointing at a menu button selects it and grows it.</summary>
        public static void MainMenu()
        {
            var audio = new GameObject("Audio Manager").AddComponent<AudioManager>();
            audio.ambienceRef = "event:/Ambience/Main Menu";
            EngineHost.SetField(audio, "startBlinkRef", "event:/UI/Blink Start");
            EngineHost.SetField(audio, "stopBlinkRef", "event:/UI/Blink Stop");
            var inputMode = new GameObject("Input Mode").AddComponent<InputMode>();

            var menu = new GameObject("Main Menu Controller");
            menu.AddComponent<Animator>().runtimeAnimatorController = new EngineHost.AnimatorController("Blink")
                .Bool("isOpeningEyes")
                .State("EyesAreClosed", tag: "EyesAreClosed", loop: true)
                .State("EyesAreOpen", loop: true)
                .Transition("EyesAreClosed", "EyesAreOpen", "isOpeningEyes", duration: 0.3f)
                .Transition("EyesAreOpen", "EyesAreClosed", "!isOpeningEyes", duration: 0.5f);
            var controller = menu.AddComponent<MainMenuController>();
            EngineHost.SetField(controller, "toggleCursorOnAction", CursorAction("Cursor On", new CursorState(CursorLockMode.None, true)));
            EngineHost.SetField(controller, "toggleCursorOffAction", CursorAction("Cursor Off", new CursorState()));
            // The canvas fades over 0.5 s with an InOutSine ease.
            EngineHost.SetField(controller, "fadeCanvasParams", new TweenParams { duration = 0.5f, ease = Ease.InOutSine });
            EngineHost.SetField(controller, "inputMode", inputMode);

            var canvas = UIObject("Main Menu Canvas").AddComponent<Canvas>().transform;
            // Buttons need an EventSystem in the scene to receive pointer and submit input.
            new GameObject("Event System").AddComponent<UnityEngine.EventSystems.EventSystem>();
            var start = UIObject("Start", canvas).AddComponent<Button>();
            // UnityEvent calls listeners in the order they were added, so StopMusic runs before
            // StartGame.
            start.onClick.AddListener(menu.AddComponent<DestroyAudioManager>().StopMusic);
            start.onClick.AddListener(controller.StartGame);
            UIObject("Quit", canvas).AddComponent<Button>().onClick.AddListener(controller.QuitGame);
            SettingsPanel(canvas, controller);
            MenuSaving(canvas, controller);
            // This loop runs after SettingsPanel and MenuSaving so that their buttons are
            // included. GetComponentsInChildren skips inactive objects by default.
            foreach (var button in canvas.GetComponentsInChildren<Button>())
            {
                Add<AutoSelect>(button, ("selectable", button));
                Add<HoverGrower>(button, ("settings", new TweenSettings()));
                Callbacks(button.gameObject, Said($"[menu] {button.name} selected"));
            }
        }

        private static ActionComponent CursorAction(string name, CursorState state)
        {
            // Wraps a CursorStateAction in an ActionComponent on its own GameObject. The default
            // CursorState() serves as the "off" state.
            var action = new CursorStateAction();
            EngineHost.SetField(action, "cursorState", state);
            var component = new GameObject(name).AddComponent<ActionComponent>();
            component.Action = action;
            return component;
        }
    }
}
