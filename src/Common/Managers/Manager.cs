/*
 * Base for scene managers. Get<T> finds a manager by its type, caches it, and makes sure its Init
 * runs exactly once, whether Awake or Get reaches it first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Common.Managers
{
    public class Manager : MonoBehaviour
    {
        /// <summary>
        /// The cache is keyed by the type requested, so one instance can be cached under more than
        /// one type.
        /// </summary>
        private static readonly Dictionary<Type, Manager> managers = new Dictionary<Type, Manager>();

        private bool initialized;

        public virtual void Init()
        {
        }

        private void Awake()
        {
            if (!initialized)
            {
                initialized = true;
                Init();
            }
        }

        public static T Get<T>() where T : Manager
        {
            Manager manager;
            // The null check also catches a cached manager whose object has been destroyed,
            // because Unity's == treats destroyed objects as null. Such an entry is looked up
            // again.
            if (!managers.TryGetValue(typeof(T), out manager) || manager == null)
            {
                manager = Object.FindObjectOfType<T>();
                if (manager == null)
                {
                    Debug.LogError("Couldn't find manager " + typeof(T).Name + "!");
                    return null;
                }
                managers[typeof(T)] = manager;
            }

            // Get may run Init before Awake has happened; the shared flag then stops Awake from
            // running it a second time.
            if (!manager.initialized)
            {
                manager.initialized = true;
                manager.Init();
            }
            return (T)manager;
        }
    }
}
