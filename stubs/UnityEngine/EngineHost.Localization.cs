// Host-only members for the Localization and TextMeshPro stand-ins: locales and tables as a project's settings hold them, and the text a player sees.
using System.Collections.Generic;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>Adds an available locale (a code such as "fr" and its name in its own language); the first added is selected first.</summary>
        public static Locale AddLocale(string code, string nativeName)
        {
            var locale = Locale.CreateLocale(code);
            locale.LocaleName = nativeName;
            locale.name = $"{nativeName} ({code})";
            LocalizationSettings.AvailableLocales.Locales.Add(locale);
            return locale;
        }

        /// <summary>Fills a string table for one locale: key → text.</summary>
        public static void AddStrings(string table, string localeCode, IDictionary<string, string> entries)
        {
            foreach (var entry in entries) AddEntry(table, entry.Key, localeCode, entry.Value);
        }

        /// <summary>Puts an asset (a font, a prefab) in an asset table for one locale.</summary>
        public static void AddAsset(string table, string key, string localeCode, Object asset) => AddEntry(table, key, localeCode, asset);

        private static void AddEntry(string table, string key, string localeCode, object value)
        {
            if (!LocalizationSettings.Entries.TryGetValue((table, key), out var byLocale))
                LocalizationSettings.Entries[(table, key)] = byLocale = new Dictionary<string, object>();
            byLocale[localeCode] = value;
        }

        /// <summary>The characters a player sees in a text: its displayed page, up to maxVisibleCharacters, faded-out ones left out.</summary>
        public static string ShownText(TMP_Text text) => text.Shown();
    }
}
