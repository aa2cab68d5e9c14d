// Host-only members (Unity has none of these): what the engine's player, scene files and event system do for the game.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the engine stand-in. The game's code never calls it.</summary>
    public static partial class EngineHost
    {
        /// <summary>Forgets every object, scene, timer, tween and input, as a fresh player start.</summary>
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            SceneManager.ResetEvents();
            Application.ResetQuit();
            PlayerPrefs.Forget();
        }

        /// <summary>The folder Application.persistentDataPath names (PlayerPrefs and save files live there).</summary>
        public static string PersistentDataPath
        {
            get => Application.persistentDataPath;
            set
            {
                Application.persistentDataPath = value;
                PlayerPrefs.Forget();
            }
        }

        /// <summary>Adds a scene to the build order; its builder makes its content in code.</summary>
        public static void AddScene(string name, Action build) => Engine.Scenes.Add((name, build));

        /// <summary>Loads a scene at once, as the player does at start.</summary>
        public static void LoadScene(int index)
        {
            Engine.RequestLoad(index);
            Engine.LoadPending();
        }

        public static void LoadScene(string name) => LoadScene(SceneManager.IndexOf(name));

        /// <summary>Makes objects as a scene file does: Awake and OnEnable run once the builder returns.</summary>
        public static void Build(Action build) => Engine.Build(build);

        /// <summary>Steps one frame of dt seconds.</summary>
        public static void Step(float dt) => Engine.Step(dt);

        /// <summary>Runs frames of a fixed step for the given seconds, stopping early when the game quits.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            var frames = (int)Math.Round(seconds / dt);
            for (var i = 0; i < frames && !Application.isQuitting; i++) Engine.Step(dt);
        }

        /// <summary>Sets a serialized field by name, as Unity's loader does from a scene or asset file:
        /// private [SerializeField], [OdinSerialize] and [field: SerializeField] backing fields included.</summary>
        public static void SetField(object target, string field, object value) => FindField(target.GetType(), field).SetValue(target, value);

        /// <summary>Reads a field by name, for the host's own checks.</summary>
        public static T GetField<T>(object target, string field) => (T)FindField(target.GetType(), field).GetValue(target);

        private static FieldInfo FindField(Type type, string field)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var info = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                           ?? t.GetField($"<{field}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (info != null) return info;
            }
            throw new MissingFieldException(type.FullName, field);
        }

        public static void Press(KeyCode key) => Input.Press(key);
        public static void Release(KeyCode key) => Input.Release(key);
        public static void MoveMouse(Vector2 position) => Input.MoveMouse(position);
        /// <summary>Turns the mouse wheel by that amount: "Mouse ScrollWheel" reads it in the next frame only.</summary>
        public static void Scroll(float amount) => Input.Scroll(amount);

        /// <summary>Unity's key names ("space", "escape", "a", "1") or KeyCode names.</summary>
        public static KeyCode KeyFromName(string name) => Input.KeyFromName(name);

        /// <summary>Clicks the active, interactable Button on the GameObject of that name, else the one whose label
        /// (a TMP text below it) shows that text, as the EventSystem would.</summary>
        public static bool Click(string buttonName)
        {
            var button = FindInteractable<UI.Button>(buttonName)
                         ?? Object.FindObjectsOfType<UI.Button>().FirstOrDefault(b => b.IsInteractable() && b.GetComponentInChildren<TMPro.TMP_Text>()?.text == buttonName);
            if (button == null) return false;
            Engine.Guarded(button.Press);
            return true;
        }

        /// <summary>The active, interactable selectable on the GameObject of that name.</summary>
        private static T FindInteractable<T>(string name) where T : UI.Selectable =>
            Object.FindObjectsOfType<T>().FirstOrDefault(s => s.name == name && s.IsInteractable());

        public static bool QuitRequested => Application.isQuitting;
    }
}
