// Stand-in for UnityEngine.Debug and Application: logs print to the console; Quit ends the host's run.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Every Debug call writes to the console and then to Application.logMessageReceived. The
    /// context argument is ignored, and messages that are not exceptions get an empty stack trace
    /// where Unity passes the caller's. Quit only raises quitting once and ignores the exit code,
    /// unlike Unity's player, which exits.
    /// </summary>
    public enum LogType { Error, Assert, Warning, Log, Exception }


    public static class Debug
    {
        static Debug() => Engine.Resetting += () => isDebugBuild = true;

        public static bool isDebugBuild { get; internal set; } = true;
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogException(Exception exception, Object context) => Write(LogType.Exception, exception);

        private static void Write(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            var prefix = type == LogType.Log ? "" : type + ": ";
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, message is Exception e ? e.StackTrace ?? "" : "", type);
        }
    }

    public static class Application
    {
        static Application() => Engine.Resetting += () => targetFrameRate = -1;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        public static bool isPlaying => true;
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-stand-in");
        public static int targetFrameRate { get; set; } = -1;
        public static bool isQuitting { get; private set; }

        public static void Quit() => Quit(0);

        public static void Quit(int exitCode)
        {
            if (isQuitting) return;
            isQuitting = true;
            quitting?.Invoke();
        }


        internal static void RaiseLog(string text, string stack, LogType type) => logMessageReceived?.Invoke(text, stack, type);

        internal static void ResetQuit() => isQuitting = false;
    }
}
