// Stand-in for UnityEngine.Screen, Resolution, RefreshRate, FullScreenMode and QualitySettings: a 1920 x 1080 display at 60 Hz whose settings hold what the code sets, kept in PlayerPrefs between runs.
using System.Globalization;

namespace UnityEngine
{
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct RefreshRate
    {
        public uint numerator;
        public uint denominator;

        public double value => denominator == 0 ? 0.0 : (double)numerator / denominator;
    }

    public struct Resolution
    {
        private int m_Width;
        private int m_Height;
        private RefreshRate m_RefreshRate;

        internal Resolution(int width, int height, uint hertz)
        {
            m_Width = width;
            m_Height = height;
            m_RefreshRate = new RefreshRate { numerator = hertz, denominator = 1 };
        }

        public int width => m_Width;
        public int height => m_Height;
        public RefreshRate refreshRateRatio => m_RefreshRate;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0} x {1} @ {2}Hz", m_Width, m_Height, m_RefreshRate.value);
    }

    public static class Screen
    {
        private static readonly Resolution desktop = new Resolution(1920, 1080, 60);
        private static readonly Resolution[] supported =
        {
            new Resolution(1280, 720, 60), new Resolution(1600, 900, 60), new Resolution(1920, 1080, 60),
            new Resolution(2560, 1440, 60), new Resolution(3840, 2160, 60)
        };

        /// <summary>The player keeps the mode in use in its preferences, as Unity's player does, so it comes back in the next run.</summary>
        private const string WidthKey = "Screenmanager Resolution Width", HeightKey = "Screenmanager Resolution Height", ModeKey = "Screenmanager Fullscreen mode";

        public static int width => PlayerPrefs.GetInt(WidthKey, desktop.width);
        public static int height => PlayerPrefs.GetInt(HeightKey, desktop.height);

        private static FullScreenMode fullScreenMode
        {
            get => (FullScreenMode)PlayerPrefs.GetInt(ModeKey, (int)FullScreenMode.FullScreenWindow);
            set => PlayerPrefs.SetInt(ModeKey, (int)value);
        }

        public static bool fullScreen
        {
            get => fullScreenMode != FullScreenMode.Windowed;
            set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }

        /// <summary>The display's modes, lowest first.</summary>
        public static Resolution[] resolutions => (Resolution[])supported.Clone();

        /// <summary>In full screen the mode in use; in a window the desktop's.</summary>
        public static Resolution currentResolution => fullScreen ? new Resolution(width, height, 60) : desktop;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            PlayerPrefs.SetInt(WidthKey, width);
            PlayerPrefs.SetInt(HeightKey, height);
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        /// <summary>The player keeps the level in its preferences, as Unity's player does.</summary>
        private const string LevelKey = "UnityGraphicsQuality";

        static QualitySettings() => Engine.Resetting += () => vSyncCount = 1;

        public static string[] names => new[] { "Low", "Medium", "High", "Very High" };
        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel() => PlayerPrefs.GetInt(LevelKey, 3);
        public static void SetQualityLevel(int index) => PlayerPrefs.SetInt(LevelKey, Mathf.Clamp(index, 0, names.Length - 1));
    }
}
