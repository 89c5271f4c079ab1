// Stand-in for Unity's UnityEngine.AudioSource and AudioListener (plays are recorded in Engine.Audio and last their clip's length; nothing is heard).
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioBehaviour : Behaviour
    {
    }

    public class AudioSource : AudioBehaviour
    {
        private bool playing;
        private float startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        // 0 is 2D, 1 is fully 3D.
        public float spatialBlend { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        // True while the clip is sounding: until its length has passed, or always while looping.
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length); }
        }

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = clip != null;
            startTime = Time.unscaledTime;
            Engine.Audio.Add(new AudioPlayEntry
            {
                clip = clip != null ? clip.name : "(none)",
                position = spatialBlend > 0f ? transform.position : (Vector3?)null,
                group = outputAudioMixerGroup != null ? outputAudioMixerGroup.name : null,
                muted = AudioMixerGroup.IsMuted(outputAudioMixerGroup)
            });
        }

        public void Stop()
        {
            playing = false;
        }

        internal override void EngineOnDestroy()
        {
            Stop();
        }
    }

    public class AudioListener : AudioBehaviour
    {
    }
}
