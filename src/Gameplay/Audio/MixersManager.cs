/*
 * Sets two exposed AudioMixer volumes. The main mute is stored in PlayerPrefs, applied again by
 * Init and flipped by SwapMainMute. The weapon mute is never stored. With no mixer assigned, the
 * stored choice still changes but no volume does.
 */
using Common.Managers;
using UnityEngine;
using UnityEngine.Audio;

namespace Gameplay.Audio
{
    public class MixersManager : Manager
    {
        private const string mainVolumeParameter = "MainVolume";
        private const string weaponVolumeParameter = "WeaponVolume";
        private const string mainMutedKey = "main-muted";
        /// <summary>
        /// These are decibel levels: 0 leaves a group at its full level, and -80 is the mixer's
        /// silence.
        /// </summary>
        private const float onVolume = 0f;
        private const float offVolume = -80f;

        public AudioMixer mixer;

        public override void Init()
        {
            SetMainMuted(PlayerPrefs.GetInt(mainMutedKey, 0) == 1);
        }

        public void SwapMainMute()
        {
            SetMainMuted(PlayerPrefs.GetInt(mainMutedKey, 0) != 1);
        }

        public void MuteWeapon()
        {
            SetVolume(weaponVolumeParameter, offVolume);
        }

        public void UnmuteWeapon()
        {
            SetVolume(weaponVolumeParameter, onVolume);
        }

        private void SetMainMuted(bool muted)
        {
            PlayerPrefs.SetInt(mainMutedKey, muted ? 1 : 0);
            SetVolume(mainVolumeParameter, muted ? offVolume : onVolume);
            Debug.Log("Main sound " + (muted ? "muted" : "unmuted"));
        }

        private void SetVolume(string parameter, float volume)
        {
            if (mixer != null)
            {
                mixer.SetFloat(parameter, volume);
            }
        }
    }
}
