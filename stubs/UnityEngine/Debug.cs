// Stand-in for the Unity engine's UnityEngine.Debug (lines go to Engine.Log and Engine.LogPath, never to the console,
// and are raised on Application.logMessageReceived) and UnityEngine.Application (OpenURL prints what it would open).
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(Text(message), LogType.Log); }
        public static void LogWarning(object message) { Write(Text(message), LogType.Warning); }
        public static void LogError(object message) { Write(Text(message), LogType.Error); }
        public static void LogException(Exception exception) { Write(Convert.ToString(exception), LogType.Exception); }

        private static string Text(object message) => message == null ? "Null" : message.ToString();

        private static void Write(string text, LogType type)
        {
            Engine.AddLog("[" + type + "] " + text);
            Application.RaiseLogMessage(text, type);
        }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }

        internal static void RaiseLogMessage(string condition, LogType type) { logMessageReceived?.Invoke(condition, string.Empty, type); }
    }
}
