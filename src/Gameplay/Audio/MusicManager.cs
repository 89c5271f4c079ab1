/*
 * Plays one looping clip through an AudioSource that Init adds and routes to mixerGroup; Play,
 * Stop and IsPlaying need Init to have run first, since source is null before then.
 */
using Common.Managers;
using UnityEngine;
using UnityEngine.Audio;

namespace Gameplay.Audio
{
    public class MusicManager : Manager
    {
        public AudioClip music;
        public AudioMixerGroup mixerGroup;

        private AudioSource source;

        public override void Init()
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.loop = true;
            source.clip = music;
            source.outputAudioMixerGroup = mixerGroup;
        }

        public void Play()
        {
            source.Play();
        }

        public void Stop()
        {
            source.Stop();
        }

        public bool IsPlaying()
        {
            return source.isPlaying;
        }
    }
}
