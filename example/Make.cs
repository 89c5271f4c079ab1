using Common.Managers.Audio;
using Gameplay.Audio;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Small builders for the objects an editor would place: scene objects, UI pieces, blank clips
    /// and sound settings.
    /// </summary>
    internal static class Make
    {
        /// <summary>Group that button clicks play through.</summary>
        public static AudioMixerGroup uiGroup;

        public static GameObject Object(string name, Transform parent, Vector3 localPosition = default(Vector3))
        {
            var go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = localPosition;
            return go;
        }

        public static T Object<T>(string name, Transform parent) where T : Component
        {
            return Object(name, parent).AddComponent<T>();
        }

        public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            var rect = (RectTransform)go.transform;
            rect.sizeDelta = new Vector2(100, 100);
            rect.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T Ui<T>(string name, Transform parent) where T : Component
        {
            return Ui(name, parent).AddComponent<T>();
        }

        public static Text Text(Transform parent, string name, string text = "")
        {
            var component = Ui<Text>(name, parent);
            component.text = text;
            return component;
        }

        public static Image Image(Transform parent, string name)
        {
            return Ui<Image>(name, parent);
        }

        /// <summary>A button with its label in a Text child; it clicks and grows when pressed.</summary>
        public static Button Button(Transform parent, string name, string label)
        {
            var go = Ui(name, parent);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            go.AddComponent<PlaySoundOnPointerDown>().soundConfig = Sound("button-click", uiGroup);
            Text(go.transform, "Text", label);
            return button;
        }

        /// <summary>A rect filling its parent, e.g. a screen.</summary>
        public static RectTransform Stretch(GameObject go)
        {
            var rect = (RectTransform)go.transform;
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            return rect;
        }

        /// <summary>A blank placeholder clip (the art is missing).</summary>
        public static AudioClip Clip(string name)
        {
            return AudioClip.Create(name, 4410, 1, 44100, false);
        }

        public static Sound Sound(string clip, AudioMixerGroup group)
        {
            return new Sound { clip = clip != null ? Clip(clip) : null, mixerGroup = group };
        }

        /// <summary>Takes a built tree out of the scene: it lives on as a prefab.</summary>
        public static T Prefab<T>(T component) where T : Component
        {
            Engine.MarkPrefab(component.gameObject);
            return component;
        }

        public static GameObject Prefab(GameObject go)
        {
            Engine.MarkPrefab(go);
            return go;
        }

        /// <summary>A solid block (collider only), e.g. ground, a fence or a target board.</summary>
        public static GameObject Box(string name, Transform parent, Vector3 localPosition, Vector3 size, string tag = null, string layer = null)
        {
            var go = Object(name, parent, localPosition);
            go.AddComponent<BoxCollider>().size = size;
            if (tag != null)
            {
                go.tag = tag;
            }
            if (layer != null)
            {
                go.layer = LayerMask.NameToLayer(layer);
            }
            return go;
        }
    }
}
