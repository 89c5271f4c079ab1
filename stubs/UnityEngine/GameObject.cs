// Stand-in for the Unity engine's UnityEngine.GameObject (components, activation, hierarchy queries, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isPrefabRoot;
        internal bool keepOnLoad;
        private string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            Engine.Register(this);
            if (components == null) return;
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public Transform transform => components.Count > 0 ? (Transform)components[0] : null;
        public GameObject gameObject => this;

        public int layer { get; set; }

        public string tag
        {
            get => tagValue;
            set => tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value;
        }

        public bool CompareTag(string tag) => tagValue == tag;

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
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform(new RectTransform());
                return transform;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(componentType) != null)
            {
                Debug.LogError("Can't add component '" + componentType.Name + "' to " + name + " because it already has one.");
                return null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            components.Add(component);
            Engine.Sync(new List<GameObject> { this });
            return component;
        }

        private void ReplaceTransform(Transform replacement)
        {
            Transform old = transform;
            replacement.gameObject = this;
            replacement.CopyPoseFrom(old);
            replacement.parentTransform = old.parentTransform;
            replacement.children.AddRange(old.children);
            foreach (Transform child in replacement.children) child.parentTransform = replacement;
            if (old.parentTransform != null)
            {
                int index = old.parentTransform.children.IndexOf(old);
                old.parentTransform.children[index] = replacement;
            }
            components[0] = replacement;
            old.destroyed = true;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) return t;
            }
            return default;
        }

        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                Component found = go.GetComponent(type);
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                Component found = t.gameObject.GetComponent(type);
                if (found != null) return found;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parentTransform)
            {
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (!destroyed && activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c.destroyed || !(c is MonoBehaviour mb)) continue;
                    MethodInfo method = Engine.FindMessage(c.GetType(), methodName, value?.GetType());
                    if (method == null) continue;
                    received = true;
                    Engine.Call(mb, method, method.GetParameters().Length == 1 ? new[] { value } : null);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (!name.Contains("/") ? go.name == name
                    : name.StartsWith("/") ? Engine.PathOf(go) == name.Substring(1)
                    : Engine.PathOf(go) == name || Engine.PathOf(go).EndsWith("/" + name))
                    return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && go.tagValue == tag) return go;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && go.tagValue == tag) list.Add(go);
            }
            return list.ToArray();
        }
    }
}
