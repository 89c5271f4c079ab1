// Stand-in for the Unity engine's UnityEngine.Time (the host's simulated clock, never the wall clock).
namespace UnityEngine
{
    public static partial class Time
    {
        public static float time => (float)Engine.CurrentTime;
        public static float deltaTime => Engine.inFixedStep ? Engine.fixedDeltaTime : Engine.deltaTime;
        public static float fixedTime => (float)Engine.fixedTime;
        public static float unscaledTime => (float)Engine.realtime;
        public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
        public static float realtimeSinceStartup => (float)Engine.realtime;
        public static int frameCount => Engine.frameCount;

        public static float fixedDeltaTime
        {
            get => Engine.fixedDeltaTime;
            set => Engine.fixedDeltaTime = value > 0.0001f ? value : 0.0001f;
        }

        public static float timeScale
        {
            get => Engine.timeScale;
            set
            {
                if (value < 0f)
                {
                    Debug.LogError("Time.timeScale is out of range. The value cannot be less than 0.");
                    return;
                }
                Engine.timeScale = value;
            }
        }
    }
}
