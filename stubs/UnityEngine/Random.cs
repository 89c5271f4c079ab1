// Stand-in for the Unity engine's UnityEngine.Random (seeded from Engine.Seed so runs repeat).
namespace UnityEngine
{
    /// <summary>
    /// Every draw comes from one shared System.Random, so results depend on call order across all
    /// callers.
    /// </summary>
    public static class Random
    {
        private static System.Random rng = new System.Random(Engine.Seed);

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // Inclusive of both 0 and 1, like Unity's.
        public static float value => rng.Next(0, 16777217) / 16777216f;

        public static float Range(float min, float max) => min + (max - min) * value;

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }
}
