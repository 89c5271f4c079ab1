// Stand-in for the Unity engine's player loop: the host's API to build scenes and run frames on a simulated clock.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class Engine
    {
        private const int LogLimit = 2000;
        private static int seed = 12345;

        public static int Seed
        {
            get => seed;
            set
            {
                seed = value;
                Random.InitState(value);
            }
        }

        public static string PrefsPath { get; set; } = "playerprefs.txt";
        public static string LogPath { get; set; }
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        private static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        private static string pendingScene;
        internal static string activeSceneName = "";
        private static int loadDepth;
        private static int cloneDepth;

        internal static double time;
        internal static double fixedTime;
        internal static double realtime;
        internal static float deltaTime;
        internal static float unscaledDeltaTime;
        internal static float timeScale = 1f;
        internal static float fixedDeltaTime = 0.02f;
        internal static int frameCount;
        internal static bool inFixedStep;

        internal static Vector2 mousePosition;
        internal static bool mouseHeld;
        internal static bool mouseDown;
        internal static bool mouseUp;
        internal static int screenWidth = 1280;
        internal static int screenHeight = 720;

        static partial void ResetPhysics();
        static partial void ResetUi();
        static partial void PhysicsStep();

        internal static double CurrentTime => inFixedStep ? fixedTime : time;

        public static void Frame(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            unscaledDeltaTime = dt;
            realtime += dt;
            double scaled = (double)dt * timeScale;
            double target = time + scaled;

            RunStarts();
            inFixedStep = true;
            try
            {
                while (fixedTime + fixedDeltaTime <= target + 1e-7)
                {
                    fixedTime += fixedDeltaTime;
                    FixedStep();
                }
            }
            finally
            {
                inFixedStep = false;
            }
            time = target;
            deltaTime = (float)scaled;

            RunStarts();
            SendToAll("Update");
            foreach (Component c in ActiveComponents())
            {
                if (!c.destroyed && c.EngineEnabled && c.owner.activeInHierarchy) Guard(c.EngineUpdate);
            }
            RunInvokes();
            RunCoroutines(false);
            SendToAll("LateUpdate");
            SendToAll("OnGUI");

            RunCoroutines(true);
            RunDestroys();
            RunSceneLoad();
            mouseDown = false;
            mouseUp = false;
        }

        private static void FixedStep()
        {
            foreach (Component c in ActiveComponents())
            {
                if (!c.destroyed && c.EngineEnabled && c.owner.activeInHierarchy) Guard(c.EngineFixedUpdate);
            }
            SendToAll("FixedUpdate");
            PhysicsStep();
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
            resources.Clear();
            activeSceneName = "";
            loadDepth = 0;
            cloneDepth = 0;
            time = fixedTime = realtime = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameCount = 0;
            inFixedStep = false;
            mousePosition = Vector2.zero;
            mouseHeld = mouseDown = mouseUp = false;
            screenWidth = 1280;
            screenHeight = 720;
            QuitRequested = false;
            PlayerPrefs.ClearCache();
            Log.Clear();
            Exceptions.Clear();
            Random.InitState(seed);
            ResetPhysics();
            ResetUi();
        }

        public static void BeginLoad() { loadDepth++; }

        public static void EndLoad()
        {
            if (loadDepth == 0 || --loadDepth > 0) return;
            Sync(ParentFirst(objects));
        }

        public static void MarkPrefab(GameObject root)
        {
            Transform t = root.transform;
            if (t.parentTransform != null)
            {
                t.parentTransform.children.Remove(t);
                t.parentTransform = null;
            }
            root.isPrefabRoot = true;
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        public static void RegisterResource(string path, Object obj) { resources[path] = obj; }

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
            activeSceneName = name;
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
            if (string.IsNullOrEmpty(LogPath)) return;
            try
            {
                File.AppendAllText(LogPath, line + Environment.NewLine);
            }
            catch (IOException)
            {
            }
        }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                ReportException(e);
            }
        }
    }
}
