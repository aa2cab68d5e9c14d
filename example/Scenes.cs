/*
 * Registers the scene builders with EngineHost under their scene names and holds the helpers those
 * builders share. Register clears the static state the builders fill, then adds Splash, Main Menu,
 * Phase 1, Prologue and Phase 2 in that order. Each builder makes GameObjects and components in
 * code and sets their serialized fields by name through EngineHost.SetField. Phase 1 and Phase 2
 * build the same room through Room and differ only in the flag given to the saving step.
 */
using Chinchillada.Foundation;
using Melvilia.Forgotten;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The scenes of the build, in build order, made in code as the scene files would hold them.</summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            // These static fields carry over between calls, so a second Register starts them from
            // empty.
            playerSettings = null;
            inputs.Clear();
            familyPhotos = null;
            EngineHost.AddScene("Splash", Splash);
            EngineHost.AddScene("Main Menu", MainMenu);
            EngineHost.AddScene("Phase 1", Phase1);
            EngineHost.AddScene("Prologue", Prologue);
            EngineHost.AddScene("Phase 2", Phase2);
        }

        public static void Splash()
        {
            var logo = UIObject("Melvilia Logo").AddComponent<Image>();
            logo.color = new Color(1, 1, 1, 0);
            var otherLogos = UIObject("Other Logos").AddComponent<CanvasGroup>();
            otherLogos.alpha = 0;

            var splash = new GameObject("Splash Screen");
            var changeScene = splash.AddComponent<ChangeScene>();
            // The field is matched by its name as a string, so renaming "scene" in ChangeScene
            // breaks this wiring.
            EngineHost.SetField(changeScene, "scene", "Main Menu");
            var screen = splash.AddComponent<SplashScreen>();
            EngineHost.SetField(screen, "melviliaLogo", logo);
            EngineHost.SetField(screen, "otherLogos", otherLogos);
            EngineHost.SetField(screen, "changeScene", changeScene);
        }

        public static void Phase1() => Room(laterDay: false);

        /// <summary>The same room on a later day: its start puts back the items and the family photos Phase 1 saved.</summary>
        public static void Phase2() => Room(laterDay: true);

        /// <summary>
        /// Only Phase1Saving receives laterDay; every other step runs the same for both phases.
        /// </summary>
        private static void Room(bool laterDay)
        {
            Phase1Events();
            // The rig that PlayerRig returns is passed straight into InteractionRig, so PlayerRig
            // must run first.
            InteractionRig(PlayerRig());
            Chalkboard();
            SwapChalkboard();
            PauseMenu();
            Phase1Actions();
            Phase1World();
            EyesAndLetter();
            Phase1Portals();
            Phase1Dialogue();
            Phase1Mail();
            FamilyTreeBoard();
            Phase1Items();
            Phase1PlayerParts();
            PortraitTree();
            Phase1Objects();
            Phase1Saving(laterDay);
        }

        public static GameObject UIObject(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(RectTransform));
            // Passing false keeps the local position, rotation and scale instead of the world
            // ones.
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        private static GameObject Hidden(string name, Transform parent)
        {
            var go = UIObject(name, parent);
            go.SetActive(false);
            return go;
        }

        public static T With<T>(T target, params (string field, object value)[] fields)
        {
            // Fields are set in order, so a name given twice ends with its last value; with no
            // pairs, the target comes back unchanged.
            foreach (var (field, value) in fields) EngineHost.SetField(target, field, value);
            return target;
        }
    }
}
