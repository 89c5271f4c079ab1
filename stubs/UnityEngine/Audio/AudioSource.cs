// Stand-in for Unity's UnityEngine.AudioSource and AudioListener (plays are timed and recorded in Engine.Audio; nothing is heard).
using UnityEngine.Audio;

namespace UnityEngine
{
    public partial class AudioBehaviour : Behaviour
    {
    }

    public partial class AudioSource : AudioBehaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private float m_Pitch = 1f;
        [SerializeField]
        private bool m_Loop;
        [SerializeField]
        private bool m_Mute;
        [SerializeField]
        private bool m_PlayOnAwake = true;
        [SerializeField]
        private float m_SpatialBlend;
        [SerializeField]
        private AudioMixerGroup m_OutputAudioMixerGroup;

        private bool playing;
        private bool paused;
        private float startTime;
        private float pausedElapsed;
        private float oneShotEnd = float.NegativeInfinity;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set { m_Pitch = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool mute
        {
            get { return m_Mute; }
            set { m_Mute = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        /// <summary>0 is 2D, 1 is fully 3D.</summary>
        public float spatialBlend
        {
            get { return m_SpatialBlend; }
            set { m_SpatialBlend = Mathf.Clamp01(value); }
        }

        public AudioMixerGroup outputAudioMixerGroup
        {
            get { return m_OutputAudioMixerGroup; }
            set { m_OutputAudioMixerGroup = value; }
        }

        private static float Now
        {
            get { return Time.unscaledTime; }
        }

        private float Elapsed
        {
            get { return (paused ? pausedElapsed : Now - startTime) * Mathf.Abs(m_Pitch); }
        }

        /// <summary>True while the clip is sounding: until its length has passed, or always while looping.</summary>
        public bool isPlaying
        {
            get
            {
                if (Now < oneShotEnd)
                {
                    return true;
                }
                if (!playing || paused || m_Clip == null)
                {
                    return false;
                }
                return m_Loop || Elapsed < m_Clip.length;
            }
        }

        /// <summary>Playback position in seconds.</summary>
        public float time
        {
            get
            {
                if (!playing || m_Clip == null)
                {
                    return 0f;
                }
                var elapsed = Elapsed;
                var length = m_Clip.length;
                if (length <= 0f)
                {
                    return 0f;
                }
                return m_Loop ? elapsed % length : Mathf.Min(elapsed, length);
            }
            set
            {
                var elapsed = Mathf.Max(0f, value);
                if (paused)
                {
                    pausedElapsed = elapsed;
                }
                else
                {
                    startTime = Now - elapsed;
                }
            }
        }

        private bool CanPlay()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return false;
            }
            return true;
        }

        public void Play()
        {
            if (!CanPlay())
            {
                return;
            }
            playing = m_Clip != null;
            paused = false;
            startTime = Now;
            Record(m_Clip, m_SpatialBlend > 0f ? transform.position : (Vector3?)null, m_OutputAudioMixerGroup, m_Mute);
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            oneShotEnd = float.NegativeInfinity;
        }

        internal override void EngineOnDestroy()
        {
            Stop();
        }

        public void Pause()
        {
            if (playing && !paused)
            {
                pausedElapsed = Now - startTime;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (playing && paused)
            {
                startTime = Now - pausedElapsed;
                paused = false;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!CanPlay())
            {
                return;
            }
            if (clip != null)
            {
                oneShotEnd = Mathf.Max(oneShotEnd, Now + clip.length);
            }
            Record(clip, m_SpatialBlend > 0f ? transform.position : (Vector3?)null, m_OutputAudioMixerGroup, m_Mute);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            PlayClipAtPoint(clip, position, 1f);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Record(clip, position, null, false);
        }

        private static void Record(AudioClip clip, Vector3? position, AudioMixerGroup group, bool sourceMuted)
        {
            Engine.RecordAudio(new AudioPlayEntry
            {
                time = Time.time,
                clip = clip != null ? clip.name : "(none)",
                position = position,
                group = group != null ? group.name : null,
                muted = sourceMuted || AudioListener.volume <= 0f || AudioMixerGroup.IsMuted(group)
            });
        }
    }

    public partial class AudioListener : AudioBehaviour
    {
        private static float s_Volume = 1f;

        /// <summary>Master volume, 0 to 1; 0 mutes every sound.</summary>
        public static float volume
        {
            get { return s_Volume; }
            set { s_Volume = value; }
        }

        public static bool pause { get; set; }

        internal static void ResetState()
        {
            s_Volume = 1f;
            pause = false;
        }
    }
}
