/*
 * Plays a clip once on a throwaway GameObject that is destroyed after the clip's length.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

namespace Common.Managers.Audio
{
    [Serializable]
    public class Sound
    {
        public AudioClip clip;
        public AudioMixerGroup mixerGroup;

        public void Play(Transform at = null)
        {
            if (clip == null)
            {
                return;
            }

            GameObject soundGameObject = new GameObject("Sound " + clip.name);
            if (at != null)
            {
                soundGameObject.transform.position = at.position;
            }

            AudioSource source = soundGameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            source.clip = clip;
            source.outputAudioMixerGroup = mixerGroup;
            // With a transform given, the source is fully 3D at that position; without one it is
            // fully 2D.
            source.spatialBlend = at != null ? 1 : 0;
            source.Play();

            // Destruction is scheduled for clip.length seconds later, which is about when playback
            // ends.
            Object.Destroy(soundGameObject, clip.length);
        }
    }
}
