// Stand-in for the Unity engine's UnityEngine.Application (a mobile player; OpenURL prints what it would open).
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static partial class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static bool isPlaying => true;
        public static string identifier => "com.Company.ProductName";
        public static string bundleIdentifier => identifier;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;

        public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }

        public static void Quit() { Engine.QuitRequested = true; }
    }
}
