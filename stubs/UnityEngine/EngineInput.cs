// Stand-in for the engine's input module and audio output: pointer events delivered by the host, and the record of sounds played.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // One sound the engine would have played.
    public class AudioPlayEntry
    {
        public string clip;
        // Null for a 2D sound.
        public Vector3? position;
        public string group;
        // Nothing of it was heard: its mixer group was muted.
        public bool muted;
    }

    public static partial class Engine
    {
        // Every sound played, oldest first; the host reads it.
        public static readonly List<AudioPlayEntry> Audio = new List<AudioPlayEntry>();

        // Each of these goes to target, or to its nearest parent that has a handler.
        public static void PointerDown(GameObject target)
        {
            Deliver<IPointerDownHandler>(target, h => h.OnPointerDown(NewPointerData()));
        }

        public static void PointerUp(GameObject target)
        {
            Deliver<IPointerUpHandler>(target, h => h.OnPointerUp(NewPointerData()));
        }

        public static void Click(GameObject target)
        {
            PointerDown(target);
            PointerUp(target);
            Deliver<IPointerClickHandler>(target, h => h.OnPointerClick(NewPointerData()));
        }

        private static PointerEventData NewPointerData()
        {
            return new PointerEventData();
        }

        private static bool Receives(Component component)
        {
            if (component == null)
            {
                return false;
            }
            var behaviour = component as Behaviour;
            return behaviour == null || behaviour.enabled;
        }

        private static void Deliver<T>(GameObject target, System.Action<T> call) where T : class
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handlers = new List<Component>();
                foreach (var component in t.gameObject.GetComponents<Component>())
                {
                    if (component is T && Receives(component))
                    {
                        handlers.Add(component);
                    }
                }
                foreach (var handler in handlers)
                {
                    // A handler may disable another.
                    if (Receives(handler))
                    {
                        call(handler as T);
                    }
                }
                if (handlers.Count > 0)
                {
                    return;
                }
            }
        }

        static partial void ResetUi()
        {
            Audio.Clear();
            Social.ResetState();
            Heyzap.HeyzapAds.ResetState();
        }
    }
}
