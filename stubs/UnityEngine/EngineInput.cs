// Stand-in for the engine's input module and audio output: pointer events delivered by the host, and the record of sounds played.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>One sound the engine would have played.</summary>
    public partial class AudioPlayEntry
    {
        /// <summary>Time.time when it was played.</summary>
        public float time;
        /// <summary>The clip's name, or "(none)" when no clip was set.</summary>
        public string clip;
        /// <summary>Where it sounded in the world; null for a 2D sound.</summary>
        public Vector3? position;
        /// <summary>Name of its mixer group; null when it had none.</summary>
        public string group;
        /// <summary>True when nothing of it was heard (muted group, muted source or listener at zero).</summary>
        public bool muted;

        public override string ToString()
        {
            var where = position.HasValue ? " at " + position.Value.ToString() : string.Empty;
            var through = group != null ? " [" + group + "]" : string.Empty;
            return time.ToString("0.00") + "s " + clip + where + through + (muted ? " (muted)" : string.Empty);
        }
    }

    public static partial class Engine
    {
        /// <summary>Every sound played, oldest first; the host reads and clears it.</summary>
        public static readonly List<AudioPlayEntry> Audio = new List<AudioPlayEntry>();

        internal static void RecordAudio(AudioPlayEntry entry)
        {
            Audio.Add(entry);
        }

        /// <summary>Delivers IPointerDownHandler.OnPointerDown to target, or to its nearest parent that has a handler.</summary>
        public static void PointerDown(GameObject target)
        {
            var data = NewPointerData(target);
            var handlerObject = Deliver<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown(d));
            pressedObject = handlerObject;
        }

        /// <summary>Delivers IPointerUpHandler.OnPointerUp to target, or to its nearest parent that has a handler.</summary>
        public static void PointerUp(GameObject target)
        {
            var data = NewPointerData(target);
            data.pointerPress = pressedObject;
            Deliver<IPointerUpHandler>(target, data, (h, d) => h.OnPointerUp(d));
            pressedObject = null;
        }

        /// <summary>Down, up, then IPointerClickHandler.OnPointerClick on target or its nearest parent that has a handler.</summary>
        public static void Click(GameObject target)
        {
            PointerDown(target);
            PointerUp(target);
            var data = NewPointerData(target);
            data.clickCount = 1;
            data.eligibleForClick = true;
            Deliver<IPointerClickHandler>(target, data, (h, d) => h.OnPointerClick(d));
        }

        private static GameObject pressedObject;

        private static PointerEventData NewPointerData(GameObject target)
        {
            var position = (Vector2)Input.mousePosition;
            return new PointerEventData(EventSystems.EventSystem.current)
            {
                position = position,
                pressPosition = position,
                button = PointerEventData.InputButton.Left,
                pointerEnter = target,
                clickTime = Time.unscaledTime
            };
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

        private static GameObject Deliver<T>(GameObject target, PointerEventData data, System.Action<T, PointerEventData> call) where T : class, IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return null;
            }
            for (var t = target.transform; t != null; t = t.parent)
            {
                var handlers = new List<T>();
                foreach (var component in t.gameObject.GetComponents<Component>())
                {
                    var handler = component as T;
                    if (handler != null && Receives(component))
                    {
                        handlers.Add(handler);
                    }
                }
                if (handlers.Count > 0)
                {
                    if (typeof(T) != typeof(IPointerUpHandler))
                    {
                        data.pointerPress = t.gameObject;
                    }
                    foreach (var handler in handlers)
                    {
                        if (Receives(handler as Component))
                        {
                            call(handler, data);
                        }
                    }
                    return t.gameObject;
                }
            }
            return null;
        }

        static partial void ResetUi()
        {
            Audio.Clear();
            pressedObject = null;
            EventSystems.EventSystem.current = null;
            AudioListener.ResetState();
            Social.ResetState();
            iOS.NotificationServices.ResetState();
            Heyzap.HeyzapAds.ResetState();
        }
    }
}
