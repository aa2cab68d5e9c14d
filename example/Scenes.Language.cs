using System.Collections.Generic;
using Melvilia.Forgotten;
using Melvilia.Forgotten.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>The string table of the menu's labels, and the asset table of the labels' font.</summary>
        public const string MenuTable = "Main Menu", FontTable = "Fonts", FontKey = "label font";

        private static readonly string[] LabelKeys = { "play", "settings", "language", "quit" };

        /// <summary>The project's locales in order (the first is the default) with the menu's labels, as LabelKeys.</summary>
        private static readonly (string code, string name, string[] labels)[] Languages =
        {
            ("en", "English", new[] { "Play", "Settings", "Language", "Quit" }),
            ("fr", "Français", new[] { "Jouer", "Paramètres", "Langue", "Quitter" }),
            ("ja", "日本語", new[] { "プレイ", "設定", "言語", "終了" }),
            ("zh-Hans", "简体中文", new[] { "开始", "设置", "语言", "退出" }),
        };

        /// <summary>The Latin font whose fallback table holds the CJK fonts; fonts are project assets, made with the locales.</summary>
        private static TMP_FontAsset latinFont, japaneseFont, chineseFont;

        /// <summary>The language setting: a localized label and the "Language" dropdown. It also makes the scene's
        /// "Localization" object, which restores the stored language and orders the font fallbacks.</summary>
        public static GameObject LanguageSettings(Transform parent)
        {
            Localization();
            var setting = UIObject("Language Setting", parent);
            Label("Language Label", "language", setting.transform);
            var dropdown = UIObject("Language", setting.transform).AddComponent<TMP_Dropdown>();
            dropdown.captionText = UIObject("Caption", dropdown.transform).AddComponent<TextMeshProUGUI>();
            dropdown.captionText.font = latinFont;
            EngineHost.SetField(setting.AddComponent<LanguageDropdown>(), "dropDown", dropdown);
            return setting;
        }

        /// <summary>A text showing the menu table's entry for the key in the selected language and its font.</summary>
        public static TMP_Text Label(string name, string key, Transform parent = null)
        {
            var text = UIObject(name, parent).AddComponent<TextMeshProUGUI>();
            new LocalizedString(MenuTable, key).StringChanged += value => text.text = value;
            var font = text.gameObject.AddComponent<LocalizedFontComponent>();
            font.AssetReference.SetReference(FontTable, FontKey);
            font.FindComponents();
            return text;
        }

        private static void Localization()
        {
            AddLanguages();
            var localization = new GameObject("Localization");
            localization.AddComponent<LanguagePreferenceHook>();

            var priorities = ScriptableObject.CreateInstance<FontPrioritySettings>();
            EngineHost.SetField(priorities, "targetFonts", new List<TMP_FontAsset> { latinFont });
            var locales = LocalizationSettings.AvailableLocales.Locales;
            EngineHost.SetField(priorities, "priorityFontsByLocale", new Dictionary<Locale, HashSet<TMP_FontAsset>>
            {
                [locales[2]] = new HashSet<TMP_FontAsset> { japaneseFont },
                [locales[3]] = new HashSet<TMP_FontAsset> { chineseFont },
            });
            EngineHost.SetField(localization.AddComponent<FontFallbackPrioritizer>(), "prioritySettings", priorities);
        }

        private static void AddLanguages()
        {
            if (LocalizationSettings.AvailableLocales.Locales.Count > 0) return;
            latinFont = Font("Lato SDF");
            japaneseFont = Font("Noto Sans JP SDF");
            chineseFont = Font("Noto Sans SC SDF");
            latinFont.fallbackFontAssetTable.AddRange(new[] { chineseFont, japaneseFont });

            foreach (var (code, name, labels) in Languages)
            {
                EngineHost.AddLocale(code, name);
                var entries = new Dictionary<string, string>();
                for (var i = 0; i < LabelKeys.Length; i++) entries[LabelKeys[i]] = labels[i];
                EngineHost.AddStrings(MenuTable, code, entries);
                EngineHost.AddAsset(FontTable, FontKey, code, code == "ja" ? japaneseFont : code == "zh-Hans" ? chineseFont : latinFont);
            }
        }

        /// <summary>A string table whose entries read the same in every locale of the project.</summary>
        private static void AddStringsInEveryLocale(string table, Dictionary<string, string> entries)
        {
            AddLanguages();
            foreach (var locale in LocalizationSettings.AvailableLocales.Locales)
                EngineHost.AddStrings(table, locale.Identifier.Code, entries);
        }

        private static TMP_FontAsset Font(string name)
        {
            var font = ScriptableObject.CreateInstance<TMP_FontAsset>();
            font.name = name;
            return font;
        }
    }
}
