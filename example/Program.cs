/*
 * Runs the game headlessly from a script on standard input. It sets where saved data goes, logs
 * scene loads and quitting, registers the scenes and loads the first one. It then reads one
 * command per line until input ends or EngineHost reports QuitRequested. Each command acts through
 * EngineHost, and most then step one frame so the game reacts before the next line. Holds stay in
 * place until a matching release. When input ends, the game runs five more seconds so delayed
 * effects still play out, and Main returns 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// Starts the game at its splash screen and plays the engine's part: reads one command a line from standard
    /// input and runs frames. Commands: wait SECONDS, click BUTTON, key KEY|ACTION, pick DROPDOWN OPTION,
    /// slide SLIDER VALUE, drag OBJECT TARGET, console LINE, hold ACTION [VALUE]|KEY, release ACTION|KEY, mouse X Y, scroll AMOUNT,
    /// where, show NAME, controller Joystick|Keyboard|Mouse, hover NAME, unhover NAME, quit.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The time of one stepped frame, handed to Step and Run. It makes a 60-frames-per-second
        /// clock.
        /// </summary>
        private const float FrameTime = 1f / 60f;
        private const float EndOfInputSeconds = 5f;

        public static int Main(string[] args)
        {
            // The FORGOTTEN_DATA environment variable overrides the save location. Otherwise a
            // folder under the local application data directory is used.
            EngineHost.PersistentDataPath = Environment.GetEnvironmentVariable("FORGOTTEN_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Melvilia", "Forgotten");
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"[scene] {scene.name} loaded at {Time.time:F2} s");
            Application.quitting += () => Console.WriteLine($"[quit] at {Time.time:F2} s");

            Scenes.Register();
            EngineHost.LoadScene(0);

            string line;
            // QuitRequested is checked before reading, so no line is consumed after a quit. A null
            // line means input has ended.
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // The line splits into at most two parts, so the argument keeps its spaces. For
                // example, "click Option 1" gives the command "click" and the argument "Option 1".
                var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and lines whose first word starts with # are skipped.
                if (parts.Length == 0 || parts[0].StartsWith("#")) continue;
                var argument = parts.Length > 1 ? parts[1].Trim() : "";
                switch (parts[0])
                {
                    case "wait":
                        // Invariant culture makes "0.5" parse the same on any locale.
                        EngineHost.Run(float.Parse(argument, CultureInfo.InvariantCulture), FrameTime);
                        break;
                    case "click":
                        // PointerClick is tried only if Click fails, and the message is printed
                        // only when both fail. A frame is stepped either way.
                        if (!EngineHost.Click(argument) && !EngineHost.PointerClick(argument)) Console.WriteLine($"[host] no active button '{argument}'");
                        EngineHost.Step(FrameTime);
                        break;
                    // The guard sends Rewired action names here. Any other name falls through to
                    // the next case as a key name.
                    case "key" when EngineHost.IsRewiredAction(argument):
                        EngineHost.SetRewiredButton(argument, true);
                        EngineHost.Step(FrameTime);
                        // The button is down for one frame and up the next, so the game sees both
                        // a press and a release.
                        EngineHost.SetRewiredButton(argument, false);
                        EngineHost.Step(FrameTime);
                        break;
                    case "key":
                        KeyCode key;
                        try
                        {
                            key = EngineHost.KeyFromName(argument);
                        }
                        catch (ArgumentException e)
                        {
                            Console.WriteLine($"[host] {e.Message}");
                            // This break leaves the switch, so an unknown key steps no frame.
                            break;
                        }
                        EngineHost.Press(key);
                        EngineHost.Step(FrameTime);
                        EngineHost.Release(key);
                        EngineHost.Step(FrameTime);
                        break;
                    case "pick":
                        var words = argument.Split(' ');
                        // Every split point between dropdown and option is tried, shortest
                        // dropdown name first, until a Pick succeeds. For example, "Quality Very
                        // High" tries ("Quality", "Very High"), then ("Quality Very", "High"). A
                        // one-word argument gives an empty range and prints the message.
                        if (!Enumerable.Range(1, words.Length - 1).Any(n => EngineHost.Pick(string.Join(' ', words[..n]), string.Join(' ', words[n..]))))
                            Console.WriteLine($"[host] no dropdown option '{argument}'");
                        EngineHost.Step(FrameTime);
                        break;
                    case "slide":
                        // The last word is the value and everything before it is the slider name.
                        // For example, "Master Volume 0.5" gives "Master Volume" and 0.5. When
                        // there is no space, at is -1 and nothing is tried.
                        var at = argument.LastIndexOf(' ');
                        var done = at > 0 && float.TryParse(argument[(at + 1)..], NumberStyles.Float, CultureInfo.InvariantCulture, out var number) &&
                                   EngineHost.Slide(argument[..at], number);
                        if (!done) Console.WriteLine($"[host] cannot slide '{argument}'");
                        EngineHost.Step(FrameTime);
                        break;
                    case "drag":
                        var names = argument.Split(' ');
                        // This uses the same split search as pick, but DragOnto is tried only
                        // where the left part names an object that GameObject.Find locates. Find
                        // sees only active objects.
                        if (!Enumerable.Range(1, names.Length - 1).Any(n => GameObject.Find(string.Join(' ', names[..n])) != null &&
                                EngineHost.DragOnto(string.Join(' ', names[..n]), string.Join(' ', names[n..]))))
                            Console.WriteLine($"[host] cannot drag '{argument}'");
                        EngineHost.Step(FrameTime);
                        break;
                    case "console":
                        // The console is activated only around the command, and no frame is
                        // stepped. If there is no console, the command still runs.
                        var quantum = UnityEngine.Object.FindObjectOfType<QFSW.QC.QuantumConsole>();
                        quantum?.Activate();
                        Console.WriteLine("[console] " + EngineHost.RunConsoleCommand(argument));
                        quantum?.Deactivate();
                        break;
                    case "hold":
                        var held = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        // A key name stays pressed. Anything else is set as a Rewired axis, using
                        // the second word as its value or 1 if there is none. For example, "hold
                        // Horizontal -1" sets that axis to -1. Neither hold nor release steps a
                        // frame.
                        if (HeldKey(held[0]) is KeyCode heldKey) EngineHost.Press(heldKey);
                        else EngineHost.SetRewiredAxis(held[0], held.Length > 1 ? float.Parse(held[1], CultureInfo.InvariantCulture) : 1f);
                        break;
                    case "release":
                        // This mirrors hold: a key is released, and otherwise the axis returns to
                        // 0.
                        if (HeldKey(argument) is KeyCode releasedKey) EngineHost.Release(releasedKey);
                        else EngineHost.SetRewiredAxis(argument, 0f);
                        break;
                    case "mouse":
                        // Expects two numbers, x then y, in invariant culture.
                        var point = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                        EngineHost.MoveMouse(new Vector2(point[0], point[1]));
                        EngineHost.Step(FrameTime);
                        break;
                    case "scroll":
                        EngineHost.Scroll(float.Parse(argument, CultureInfo.InvariantCulture));
                        EngineHost.Step(FrameTime);
                        break;
                    case "where":
                        var player = UnityEngine.Object.FindObjectOfType<Forgotten.PlayerController>();
                        if (player == null) Console.WriteLine("[host] no player");
                        else Console.WriteLine($"[player] at {player.transform.position} facing yaw {player.transform.eulerAngles.y:F1} pitch {Mathf.DeltaAngle(0f, player.PlayerLook.transform.eulerAngles.x):F1}");
                        break;
                    case "show":
                        Console.WriteLine(Show(argument));
                        break;
                    // Only an argument that parses case-insensitively as a ControllerType enters
                    // here. Any other argument reaches default and is reported as an unknown
                    // command 'controller'.
                    case "controller" when Enum.TryParse<Rewired.ControllerType>(argument, true, out var controller):
                        EngineHost.SetLastActiveController(controller);
                        EngineHost.Step(FrameTime);
                        // The cursor state is read after one frame, so it shows the game's
                        // response to the controller change.
                        Console.WriteLine($"[cursor] {(Cursor.visible ? "visible" : "hidden")}, lock {Cursor.lockState}");
                        break;
                    case "hover":
                    case "unhover":
                        // One case serves both commands and picks enter or exit by the command
                        // word.
                        if (!(parts[0] == "hover" ? EngineHost.PointerEnter(argument) : EngineHost.PointerExit(argument)))
                            Console.WriteLine($"[host] nothing to {parts[0]} on '{argument}'");
                        EngineHost.Step(FrameTime);
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        Console.WriteLine($"[host] unknown command '{parts[0]}'");
                        break;
                }
            }
            // These five seconds run whether the loop ended through a quit or at the end of input.
            EngineHost.Run(EndOfInputSeconds, FrameTime);
            return 0;
        }

        /// <summary>The key of that name, unless it names a Rewired action (`Pause`) or no key: `hold` and `release` hold that action.</summary>
        private static KeyCode? HeldKey(string name)
        {
            // Actions are checked first, so a name that is both an action and a key is held as the
            // action. A null result makes hold and release use the axis.
            if (EngineHost.IsRewiredAction(name)) return null;
            try
            {
                return EngineHost.KeyFromName(name);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>What a player sees of each active GameObject of that name, a line each (else of the first inactive one): where it
        /// is, its text and font, alpha, outline, light, timeline and its materials' fades (float values, a colour's alpha below 1).</summary>
        private static string Show(string name)
        {
            // Passing true includes inactive objects. Names must match exactly.
            var named = UnityEngine.Object.FindObjectsOfType<Transform>(true).Where(t => t.name == name).ToList();
            if (named.Count == 0) return $"[host] no object '{name}'";
            var active = named.Where(t => t.gameObject.activeInHierarchy).ToList();
            // Gives one line per active match, or a single line for the first match when none is
            // active.
            return string.Join(Environment.NewLine, (active.Count > 0 ? active : named.Take(1)).Select(found => Show(name, found)));
        }

        private static string Show(string name, Transform found)
        {
            var go = found.gameObject;
            // Position and lossyScale are world values, so they include every parent's transform.
            var seen = $"[show] {name}: {(go.activeInHierarchy ? "active" : "inactive")}, at {found.position}, scale {found.lossyScale}";
            // Rotation appears only when it is not zero.
            if (found.eulerAngles != Vector3.zero) seen += $", rotation {found.eulerAngles}";
            var text = go.GetComponentInChildren<TMPro.TMP_Text>();
            if (text != null) seen += $", text \"{EngineHost.ShownText(text)}\"";
            // The font is listed only when the text's font is a TMP_FontAsset, and its fallbacks
            // only when it has some.
            if (text != null && text.font is TMPro.TMP_FontAsset font)
                seen += $", font {font.name}" + (font.fallbackFontAssetTable.Count > 0 ? $" (fallbacks {string.Join(", ", font.fallbackFontAssetTable.Select(f => f.name))})" : "");
            // A CanvasGroup's alpha takes precedence over a Graphic's colour alpha. A disabled
            // Graphic reads "image off" instead.
            if (go.GetComponent<CanvasGroup>() is CanvasGroup group) seen += $", alpha {group.alpha:0.##}";
            else if (go.GetComponent<UnityEngine.UI.Graphic>() is UnityEngine.UI.Graphic graphic)
                seen += graphic.enabled ? $", alpha {graphic.color.a:0.##}" : ", image off";
            if (go.GetComponent<UnityEngine.UI.Image>() is UnityEngine.UI.Image { sprite: Sprite sprite }) seen += $", sprite {sprite.name}";
            if (go.GetComponent<UnityEngine.UI.Toggle>() is UnityEngine.UI.Toggle toggle) seen += $", {(toggle.isOn ? "checked" : "unchecked")}";
            if (go.GetComponent<Outline>() is Outline outline) seen += $", outline {(outline.enabled ? "on" : "off")}";
            if (go.GetComponent<Light>() is Light light) seen += $", light {(light.enabled ? "on" : "off")} {light.intensity:0.##}";
            // A var pattern always matches, so the null check is the real test.
            if (go.GetComponent<UnityEngine.Playables.PlayableDirector>() is var director && director != null) seen += $", timeline at {director.time:0.##} s";
            if (go.GetComponent<LineRenderer>() is LineRenderer line)
                seen += ", points " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(line.GetPosition)) + $", width {line.startWidth:0.##} to {line.endWidth:0.##}";
            // Materials come from this object only: the renderer's shared materials, plus its own
            // text's font material or else its graphic's material.
            var materials = go.GetComponent<Renderer>() is Renderer renderer ? renderer.sharedMaterials.ToList() : new List<Material>();
            if (go.GetComponent<TMPro.TMP_Text>() is TMPro.TMP_Text own) materials.Add(own.fontMaterial);
            else if (go.GetComponent<UnityEngine.UI.Graphic>() is UnityEngine.UI.Graphic drawn) materials.Add(drawn.material);
            // Reads each material's "properties" dictionary through EngineHost.GetField. Float
            // values print, for example ", _Dither 0.5". A colour prints only for _Color, and only
            // when its alpha is below 1.
            foreach (var (property, value) in materials.Where(m => m != null).SelectMany(m => EngineHost.GetField<Dictionary<string, object>>(m, "properties")))
            {
                if (value is float number) seen += $", {property} {number:0.##}";
                else if (value is Color color && property == "_Color" && color.a < 1f) seen += $", {property} alpha {color.a:0.##}";
            }
            return seen;
        }
    }
}
