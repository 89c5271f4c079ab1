// Stand-in for the Unity engine's UnityEngine.GameObject (components, activation, hierarchy queries, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        DontRequireReceiver = 1
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isPrefabRoot;
        internal bool keepOnLoad;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            Engine.Register(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public int layer { get; set; }
        /// <summary>
        /// This stub accepts any string, unlike Unity, which throws when a tag is set that is not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;
        public bool activeSelf => activeSelfFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.activeSelfFlag) return false;
                }
                return true;
            }
        }

        internal bool InPrefab => transform.root.gameObject.isPrefabRoot;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.Sync(Engine.Subtree(this));
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            components.Add(component);
            Engine.Sync(new List<GameObject> { this });
            return component;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>() =>
            Engine.Subtree(this).Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);

        public T[] GetComponentsInChildren<T>() =>
            Engine.Subtree(this).Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default;
                if (found != null) return found;
            }
            return default;
        }

        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(go => !go.destroyed && !go.InPrefab && go.activeInHierarchy && go.name == name);

        /// <summary>
        /// This stub ignores options, unlike Unity, which logs an error when no component receives
        /// the message unless DontRequireReceiver is given.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!destroyed && activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    MethodInfo method = c.destroyed || !(c is MonoBehaviour) ? null : Engine.FindMessage(c.GetType(), methodName, value?.GetType());
                    if (method == null) continue;
                    Engine.Call(c, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
        }
    }
}
