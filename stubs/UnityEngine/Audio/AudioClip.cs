// Stand-in for Unity's UnityEngine.AudioClip (a named, timed placeholder; holds no samples).
namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        private int m_Samples;
        private int m_Channels;
        private int m_Frequency;

        private AudioClip()
        {
        }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        public int samples
        {
            get { return m_Samples; }
        }

        public int channels
        {
            get { return m_Channels; }
        }

        public int frequency
        {
            get { return m_Frequency; }
        }

        /// <summary>Makes a blank clip of lengthSamples samples per channel at frequency Hz.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                m_Samples = Mathf.Max(0, lengthSamples),
                m_Channels = channels,
                m_Frequency = frequency
            };
        }

        public bool LoadAudioData()
        {
            return true;
        }
    }
}
