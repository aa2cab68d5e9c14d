// Stand-in for Unity Localization's settings: the available locales, the selected locale and its change event, and the tables the host fills.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.Localization.Settings
{
    public interface ILocalesProvider
    {
        List<Locale> Locales { get; }
    }

    public class LocalesProvider : ILocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
    }

    public class LocalizationSettings : ScriptableObject
    {
        private static LocalesProvider locales = new LocalesProvider();
        private static Locale selected;

        /// <summary>Table entries by (table, key), each by locale code: strings or assets.</summary>
        internal static readonly Dictionary<(string table, string key), Dictionary<string, object>> Entries =
            new Dictionary<(string, string), Dictionary<string, object>>();

        static LocalizationSettings() => Engine.Resetting += Reset;

        public static event Action<Locale> SelectedLocaleChanged;

        public static ILocalesProvider AvailableLocales => locales;

        /// <summary>Until one is chosen, the first available locale (the project's default) is selected.</summary>
        public static Locale SelectedLocale
        {
            get
            {
                if (selected == null && locales.Locales.Count > 0) selected = locales.Locales[0];
                return selected;
            }
            set
            {
                if (selected == value) return;
                selected = value;
                SelectedLocaleChanged?.Invoke(value);
            }
        }

        public static AsyncOperationHandle<Locale> SelectedLocaleAsync => new AsyncOperationHandle<Locale>(true);

        internal static object Lookup(string table, string key, out bool found)
        {
            object value = null;
            found = Entries.TryGetValue((table, key), out var byLocale) && SelectedLocale != null
                    && byLocale.TryGetValue(SelectedLocale.Identifier.Code, out value);
            return value;
        }

        private static void Reset()
        {
            locales = new LocalesProvider();
            selected = null;
            Entries.Clear();
            SelectedLocaleChanged = null;
        }
    }
}
