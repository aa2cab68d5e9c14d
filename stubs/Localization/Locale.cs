// Stand-in for Unity Localization's locales: Locale and LocaleIdentifier (a code and the .NET culture it names).
using System;
using System.Globalization;

namespace UnityEngine.Localization
{
    [Serializable]
    public struct LocaleIdentifier : IEquatable<LocaleIdentifier>
    {
        [SerializeField]
        private string m_Code;

        public LocaleIdentifier(string code) => m_Code = code ?? "";

        public string Code => m_Code ?? "";

        /// <summary>The culture for the code, or null when .NET knows none.</summary>
        public CultureInfo CultureInfo
        {
            get
            {
                if (string.IsNullOrEmpty(m_Code)) return null;
                try
                {
                    return CultureInfo.GetCultureInfo(m_Code, true);
                }
                catch (CultureNotFoundException)
                {
                    return null;
                }
            }
        }

        public bool Equals(LocaleIdentifier other) => Code == other.Code;
        public override bool Equals(object obj) => obj is LocaleIdentifier other && Equals(other);
        public override int GetHashCode() => Code.GetHashCode();
        public override string ToString() => Code;

        public static implicit operator LocaleIdentifier(string code) => new LocaleIdentifier(code);
    }

    public class Locale : ScriptableObject
    {
        [SerializeField]
        private LocaleIdentifier m_Identifier;
        [SerializeField]
        private string m_LocaleName;

        public LocaleIdentifier Identifier { get => m_Identifier; set => m_Identifier = value; }
        public string LocaleName { get => string.IsNullOrEmpty(m_LocaleName) ? name : m_LocaleName; set => m_LocaleName = value; }

        public static Locale CreateLocale(string code)
        {
            var locale = CreateInstance<Locale>();
            locale.m_Identifier = new LocaleIdentifier(code);
            locale.name = code;
            return locale;
        }

        public override string ToString() => LocaleName;
    }
}
