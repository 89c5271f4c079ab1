/*
 * Maps GameSound values to audio clips: ClipsManager asks the EnumToClip on its own GameObject,
 * which stores name and clip pairs indexed by the enum's integer value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Gameplay.Audio {
    /// <summary>
    /// Unity adds an EnumToClip along with a ClipsManager, which the GetComponent call in Init
    /// relies on.
    /// </summary>
    [UnityEngine.RequireComponent(typeof(EnumToClip))]
    public class ClipsManager : Common.Managers.Manager {

        private EnumToClip enumToClip;

        public override void Init()
        {
            enumToClip = GetComponent<EnumToClip>();
        }

        public AudioClip GetClipFor(GameSound soundType)
        {
            return enumToClip.GetValueFor(soundType);
        }
        
    }

    public class EnumToClip : MonoBehaviour
    {
        [Serializable]
        public class NameAndClip
        {
            public string name;
            public AudioClip clip;
        }

        public List<NameAndClip> pairs = new List<NameAndClip>();

        private System.Type GetEnumType()
        {
            return typeof(GameSound);
        }

        /// <summary>
        /// Renames entries in enum order and appends missing ones with no clip, keeping clips
        /// already set; entries past the enum's length stay as they are.
        /// </summary>
        public void UpdateEnum()
        {
            Type enumType = GetEnumType();
            string[] names = Enum.GetNames(enumType);
            if (names != null && names.Length > 0)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    if (i == pairs.Count)
                    {
                        pairs.Add(new NameAndClip() { name = names[i], clip = null });
                    } else
                    {
                        pairs[i].name = names[i];
                    }
                }
            }            
        }

        /// <summary>
        /// Uses the integer value as the list index, e.g. value 2 reads pairs[2]; a value outside
        /// the list logs a warning and returns null.
        /// </summary>
        public AudioClip GetValueFor(GameSound gameSound)
        {
            int enumIntValue = (int) gameSound;
            if (enumIntValue < 0 || enumIntValue >=pairs.Count)
            {
                Debug.LogWarning("Invalid enum value key in " + this.GetType() + "!");
                return null;
            }

            return pairs[enumIntValue].clip;
        }
    }
}
