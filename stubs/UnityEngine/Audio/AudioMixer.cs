// Stand-in for Unity's UnityEngine.Audio.AudioMixer and AudioMixerGroup (exposed parameters held; groups made by the host).
using System;
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        private readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();

        public AudioMixer()
        {
        }

        /// <summary>Stand-in only: a mixer named name (the host builds it in place of the asset).</summary>
        public AudioMixer(string name)
        {
            this.name = name;
        }

        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>Stand-in only: adds a group under parent (null for a top group) to this mixer.</summary>
        public AudioMixerGroup CreateGroup(string name, AudioMixerGroup parent = null)
        {
            var group = new AudioMixerGroup(this, name) { parent = parent };
            groups.Add(group);
            return group;
        }

        /// <summary>Every exposed parameter is accepted; the value is in dB for volumes.</summary>
        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        /// <summary>An exposed parameter never set reads 0 (its default, 0 dB).</summary>
        public bool GetFloat(string name, out float value)
        {
            if (!parameters.TryGetValue(name, out value))
            {
                value = 0f;
            }
            return true;
        }

        public bool ClearFloat(string name)
        {
            parameters.Remove(name);
            return true;
        }

        /// <summary>Groups whose path (e.g. "Master/Weapon") contains subPath.</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            var found = new List<AudioMixerGroup>();
            foreach (var group in groups)
            {
                if (string.IsNullOrEmpty(subPath) || group.Path.IndexOf(subPath, StringComparison.Ordinal) >= 0)
                {
                    found.Add(group);
                }
            }
            return found.ToArray();
        }
    }

    public partial class AudioMixerGroup : Object
    {
        /// <summary>Stand-in only: makes a group of mixer; AudioMixer.CreateGroup also lists it for FindMatchingGroups.</summary>
        public AudioMixerGroup(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; private set; }

        /// <summary>Stand-in only: the group this one is routed into; a muted parent mutes it.</summary>
        public AudioMixerGroup parent { get; set; }

        internal string Path
        {
            get { return parent != null ? parent.Path + "/" + name : name; }
        }

        /// <summary>Muted when its mixer's "&lt;name&gt;Volume" is at or below -80 dB, or any parent group is muted.</summary>
        internal static bool IsMuted(AudioMixerGroup group)
        {
            for (var g = group; g != null; g = g.parent)
            {
                float db;
                if (g.audioMixer != null && g.audioMixer.GetFloat(g.name + "Volume", out db) && db <= -80f)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
