// Stand-in for Unity's UnityEngine.AudioClip (a named, timed placeholder; holds no samples).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_Length;

        private AudioClip()
        {
        }

        // Length in seconds.
        public float length
        {
            get { return m_Length; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Length = frequency > 0 ? (float)Mathf.Max(0, lengthSamples) / frequency : 0f };
        }
    }
}
