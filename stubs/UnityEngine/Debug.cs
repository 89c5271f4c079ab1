// Stand-in for the Unity engine's UnityEngine.Debug (lines go to Engine.Log and Engine.LogPath, never to the console).
using System;
using System.Globalization;

namespace UnityEngine
{
    public static partial class Debug
    {
        private static string Text(object message) => message == null ? "Null" : message.ToString();

        public static void Log(object message) { Engine.AddLog("[Log] " + Text(message)); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Engine.AddLog("[Warning] " + Text(message)); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Engine.AddLog("[Error] " + Text(message)); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(CultureInfo.InvariantCulture, format, args)); }
        public static void LogException(Exception exception) { Engine.AddLog("[Exception] " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        public static void Assert(bool condition)
        {
            if (!condition) LogError("Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) LogError(message);
        }
    }
}
