/*
 * Builds the main menu's settings panel from plain UI objects: each settings component is added
 * with its serialized fields set by name through EngineHost.SetField, and its apply method is then
 * hooked to its widget's change event. Most components share the PlayerSettings value read once at
 * the top. The panel starts hidden, the menu controller fades it in and out, and a separate
 * initializer object gets the sliders, toggles and VSync toggle built here.
 */
using System.Collections.Generic;
using Melvilia.Forgotten;
using Melvilia.Forgotten.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The main menu's settings panel (closed) with its display and control widgets, and the "Settings" button that opens it.</summary>
        public static GameObject SettingsPanel(Transform parent, MainMenuController menu)
        {
            // Kept in a local so every component below is handed the same value.
            var settings = PlayerSettings;
            var panel = UIObject("Settings Panel", parent);
            LanguageSettings(panel.transform);
            // These keys are the ones Label turns into LocalizedStrings for the quality levels at
            // the GraphicsQualitySettings call, so both must use the "Settings" table and the same
            // key spelling.
            AddStringsInEveryLocale("Settings", new Dictionary<string, string>
            {
                ["Low"] = "Low", ["Medium"] = "Medium", ["High"] = "High", ["VeryHigh"] = "Very High"
            });
            // Alpha 0 and an inactive panel keep it closed until the Settings button runs
            // FadeInCanvas on this group.
            var group = panel.AddComponent<CanvasGroup>();
            group.alpha = 0;
            panel.SetActive(false);
            var open = UIObject("Settings", parent).AddComponent<Button>();
            // The lambdas capture the group, so both buttons fade the same CanvasGroup through the
            // menu controller.
            open.onClick.AddListener(() => menu.FadeInCanvas(group));
            var back = UIObject("Settings Back", panel.transform).AddComponent<Button>();
            back.onClick.AddListener(() => menu.FadeOutCanvas(group));
            back.gameObject.AddComponent<DeselectOnUnhover>();

            var fps = Dropdown("FPS", panel.transform);
            // Add runs before AddListener, so the component exists with its fields set before its
            // ApplyFPS is bound as the listener.
            fps.onValueChanged.AddListener(Add<FPSSettings>(fps, ("settings", settings), ("FPSDropdown", fps)).ApplyFPS);
            var vsync = UIObject("VSync", panel.transform).AddComponent<Toggle>();
            // Besides its own toggle, the VSync component is handed the FPS dropdown's game
            // object.
            vsync.onValueChanged.AddListener(Add<VSyncSettings>(vsync, ("settings", settings), ("vsyncToggle", vsync), ("fpsDropdown", fps.gameObject)).ToggleVSync);
            var quality = Dropdown("Quality", panel.transform);
            // Each quality level gets a LocalizedString from Label, e.g. "VeryHigh" in the
            // "Settings" table, where it was added as "Very High".
            quality.onValueChanged.AddListener(Add<GraphicsQualitySettings>(quality, ("settings", settings), ("graphicsQualityDropdown", quality),
                ("low", Label("Low")), ("medium", Label("Medium")), ("high", Label("High")), ("veryHigh", Label("VeryHigh"))).ApplyGraphicsQuality);
            var fullScreen = UIObject("FullScreen", panel.transform).AddComponent<Toggle>();
            // The full-screen and resolution components get only their widget, not the shared
            // settings.
            fullScreen.onValueChanged.AddListener(Add<FullScreenSettings>(fullScreen, ("fullScreenToggle", fullScreen)).ToggleFullScreen);
            var resolution = Dropdown("Resolution", panel.transform);
            resolution.onValueChanged.AddListener(Add<ScreenResolutionSettings>(resolution, ("screenResolutionDropdown", resolution)).ApplyAspectRatio);
            // Builds one list item per entry in Screen.resolutions, so the list length follows the
            // display's reported resolutions; with none, the list has no items.
            DropdownList(resolution, Screen.resolutions.Length);

            // View stores the slider in the view's "slider" field; the toggle views below use
            // "toggle".
            var mouse = View<SliderView, Slider>("MouseSensitivity", panel.transform, "slider");
            Add<MouseSensitivitySettings>(mouse, ("settings", settings), ("mouseSensitivityView", mouse));
            var gamepad = View<SliderView, Slider>("GamepadSensitivity", panel.transform, "slider");
            Add<GamepadSensitivitySettings>(gamepad, ("settings", settings), ("gamepadSensitivityView", gamepad));
            var controller = View<SliderView, Slider>("ControllerSensitivity", panel.transform, "slider");
            Add<ControllerSensitivitySettings>(controller, ("settings", settings), ("joyStickSensitivityView", controller));
            var invertY = View<ToggleView, Toggle>("InvertY", panel.transform, "toggle");
            Add<InvertYAxisSettings>(invertY, ("settings", settings), ("invertYaxisToggleView", invertY));
            var drag = View<ToggleView, Toggle>("MouseDrag", panel.transform, "toggle");
            Add<DragSettings>(drag, ("settings", settings), ("mouseDragView", drag));

            // Placed under the parent rather than the panel, so it stays active while the panel is
            // deactivated.
            Add<MainMenuSettingsInitializer>(UIObject("Settings Initializer", parent).transform, ("settings", settings),
                ("mouseSensitivity", mouse.GetSlider), ("controllerSensitivity", controller.GetSlider),
                ("invertYaxis", invertY.GetToggle), ("vsync", vsync));
            return panel;
        }

        /// <summary>Adds a component with its serialized fields set, as the scene file holds them.</summary>
        private static T Add<T>(Component on, params (string field, object value)[] fields) where T : MonoBehaviour
        {
            // Fields are set in order after the component is added, so a name given twice keeps
            // its last value and an empty list leaves every field at its default.
            var component = on.gameObject.AddComponent<T>();
            foreach (var (field, value) in fields) EngineHost.SetField(component, field, value);
            return component;
        }

        private static TMP_Dropdown Dropdown(string name, Transform parent)
        {
            var dropdown = UIObject(name, parent).AddComponent<TMP_Dropdown>();
            // The caption is a child TextMeshPro label named after the dropdown plus " Label".
            dropdown.captionText = UIObject(name + " Label", dropdown.transform).AddComponent<TextMeshProUGUI>();
            return dropdown;
        }

        /// <summary>The dropdown's open list: one toggle per option in a scroll view, each kept in view when a pad selects it.</summary>
        private static void DropdownList(TMP_Dropdown dropdown, int count)
        {
            var list = UIObject(dropdown.name + " List", dropdown.transform).AddComponent<ScrollRect>();
            // The content is cast to RectTransform because UIObject returns a GameObject whose
            // transform the ScrollRect needs as RectTransform.
            list.content = (RectTransform)UIObject("Content", list.transform).transform;
            list.verticalScrollbar = UIObject("Scrollbar", list.transform).AddComponent<Scrollbar>();
            // Items are named "<dropdown> Item 0" up to count - 1, each a Toggle with a
            // DropdownScroll on the same object.
            for (var i = 0; i < count; i++) UIObject($"{dropdown.name} Item {i}", list.content).AddComponent<Toggle>().gameObject.AddComponent<DropdownScroll>();
        }

        /// <summary>
        /// Creates the widget first, then puts the view on the same object and stores the widget in
        /// the view field named by field.
        /// </summary>
        private static TView View<TView, TWidget>(string name, Transform parent, string field) where TView : MonoBehaviour where TWidget : Component
        {
            var widget = UIObject(name, parent).AddComponent<TWidget>();
            var view = widget.gameObject.AddComponent<TView>();
            EngineHost.SetField(view, field, widget);
            return view;
        }

        /// <summary>
        /// Every label reads from the "Settings" table that SettingsPanel fills.
        /// </summary>
        private static LocalizedString Label(string key) => new LocalizedString("Settings", key);
    }
}
