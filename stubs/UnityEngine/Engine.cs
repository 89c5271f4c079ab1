// Stand-in for the Unity engine's player loop (the host's API to build scenes and run frames on a simulated clock),
// with UnityEngine.Time, Input and Screen reading that clock and the mouse and screen the host sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class Engine
    {
        private const int LogLimit = 2000;
        internal const int Seed = 12345;

        public static string PrefsPath { get; set; } = "playerprefs.txt";
        public static string LogPath { get; set; }
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static string pendingScene;
        private static int loadDepth;
        private static int cloneDepth;

        internal static double time;
        internal static double fixedTime;
        internal static double realtime;
        internal static float deltaTime;
        internal static float timeScale = 1f;
        internal const float fixedDeltaTime = 0.02f;
        internal static int frameCount;
        internal static bool inFixedStep;

        internal static Vector2 mousePosition;
        internal static bool mouseHeld;
        internal static bool mouseDown;
        internal static bool mouseUp;
        internal static int screenWidth = 1280;
        internal static int screenHeight = 720;

        static partial void ResetUi();

        internal static double CurrentTime => inFixedStep ? fixedTime : time;

        public static void Frame(float dt)
        {
            frameCount++;
            realtime += dt;
            double scaled = (double)dt * timeScale;
            double target = time + scaled;

            RunStarts();
            inFixedStep = true;
            // There is no cap like Unity's Time.maximumDeltaTime, so a long dt runs every fixed
            // step it covers: dt 1 at timeScale 1 runs 50 steps.
            while (fixedTime + fixedDeltaTime <= target + 1e-7)
            {
                fixedTime += fixedDeltaTime;
                foreach (Component c in ActiveComponents())
                {
                    if (!c.destroyed && c.EngineEnabled && c.owner.activeInHierarchy) Guard(c.EngineFixedUpdate);
                }
                SendToAll("FixedUpdate");
            }
            inFixedStep = false;
            time = target;
            deltaTime = (float)scaled;

            RunStarts();
            SendToAll("Update");
            foreach (Component c in ActiveComponents())
            {
                if (!c.destroyed && c.EngineEnabled && c.owner.activeInHierarchy) Guard(c.EngineUpdate);
            }
            RunInvokes();
            RunCoroutines();
            SendToAll("LateUpdate");
            // Unity calls OnGUI several times per frame, once per GUI event; this stub sends it
            // once.
            SendToAll("OnGUI");
            RunDestroys();
            RunSceneLoad();
            mouseDown = false;
            mouseUp = false;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            pendingScene = null;
            scenes.Clear();
            Resources.registered.Clear();
            loadDepth = 0;
            cloneDepth = 0;
            time = fixedTime = realtime = 0;
            deltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
            inFixedStep = false;
            mousePosition = Vector2.zero;
            mouseHeld = mouseDown = mouseUp = false;
            screenWidth = 1280;
            screenHeight = 720;
            PlayerPrefs.ClearCache();
            Log.Clear();
            // Unity seeds Random differently on each run; this stub restores the same seed on
            // every Reset, so runs repeat.
            Random.InitState(Seed);
            ResetUi();
        }

        public static void BeginLoad() { loadDepth++; }

        public static void EndLoad()
        {
            if (--loadDepth == 0) Sync(ParentFirst(objects));
        }

        public static void MarkPrefab(GameObject root)
        {
            Transform t = root.transform;
            t.parentTransform?.children.Remove(t);
            t.parentTransform = null;
            root.isPrefabRoot = true;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Object asset) { Resources.registered[path] = asset; }

        public static void SetMouse(Vector2 position, bool held)
        {
            mousePosition = position;
            if (held == mouseHeld) return;
            mouseHeld = held;
            if (held) mouseDown = true;
            else mouseUp = true;
        }

        public static void SetScreen(int width, int height)
        {
            screenWidth = width;
            screenHeight = height;
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        // At the end of the frame: every root not kept by DontDestroyOnLoad goes, then the registered builder runs.
        private static void RunSceneLoad()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.isPrefabRoot && !go.keepOnLoad) DestroyNow(go);
            }
            BeginLoad();
            try
            {
                build();
            }
            finally
            {
                EndLoad();
            }
        }

        internal static void AddLog(string line)
        {
            Log.Add(line);
            if (Log.Count > LogLimit) Log.RemoveRange(0, Log.Count - LogLimit);
            if (!string.IsNullOrEmpty(LogPath)) File.AppendAllText(LogPath, line + Environment.NewLine);
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.CurrentTime;
        public static float deltaTime => Engine.inFixedStep ? Engine.fixedDeltaTime : Engine.deltaTime;
        public static float unscaledTime => (float)Engine.realtime;
        public static float realtimeSinceStartup => (float)Engine.realtime;
        /// <summary>
        /// Read-only here, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => Engine.fixedDeltaTime;

        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = value;
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        /// <summary>
        /// Only the left button is reported; Unity also reports buttons 1 and 2, which are always
        /// false here, and there are no keys or axes.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && Engine.mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouseUp;
    }

    public static class Screen
    {
        public static int width => Engine.screenWidth;
        public static int height => Engine.screenHeight;
    }
}
