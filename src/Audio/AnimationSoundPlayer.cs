/*
 * Plays an animation event's sound: when the event's object parameter is an AudioClip, it replaces
 * the clip in soundConfig and is played; any other event does nothing.
 */
using UnityEngine;
using Common.Managers.Audio;

namespace Gameplay.Audio
{
    public class AnimationSoundPlayer : MonoBehaviour
    {
        public Sound soundConfig;

        public void Play(AnimationEvent ev)
        {
            if (ev.objectReferenceParameter != null)
            {
                AudioClip audioClip = ev.objectReferenceParameter as AudioClip;
                if (audioClip != null)
                {
                    soundConfig.clip = audioClip;
                    soundConfig.Play();
                }
            }
            
        }
    }
}
