// Stand-in for Unity's UnityEngine.Audio.AudioMixer and AudioMixerGroup (exposed parameters held; the host makes the groups).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        // Stand-in only: the host builds the mixer and its groups in place of the asset.
        public AudioMixer(string name)
        {
            this.name = name;
        }

        public AudioMixerGroup CreateGroup(string name, AudioMixerGroup parent = null)
        {
            return new AudioMixerGroup { name = name, audioMixer = this, parent = parent };
        }

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        // A parameter never set reads 0 dB.
        public bool GetFloat(string name, out float value)
        {
            parameters.TryGetValue(name, out value);
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; internal set; }

        // Stand-in only: the group this one is routed into.
        internal AudioMixerGroup parent;

        // Muted when its mixer's "<name>Volume" is at or below -80 dB, or a parent group is muted.
        internal static bool IsMuted(AudioMixerGroup group)
        {
            for (var g = group; g != null; g = g.parent)
            {
                float db;
                if (g.audioMixer.GetFloat(g.name + "Volume", out db) && db <= -80f)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
