// Stand-in for the Unity engine's UnityEngine.Debug (lines go to Engine.Log and Engine.LogPath, never to the console)
// and UnityEngine.Application (OpenURL prints what it would open).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Engine.AddLog("[Log] " + Text(message)); }
        public static void LogWarning(object message) { Engine.AddLog("[Warning] " + Text(message)); }
        public static void LogError(object message) { Engine.AddLog("[Error] " + Text(message)); }
        public static void LogException(Exception exception) { Engine.AddLog("[Exception] " + exception); }

        private static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }
    }
}
