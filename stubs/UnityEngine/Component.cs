// Stand-in for the Unity engine's UnityEngine.Component and UnityEngine.Behaviour.
using System;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool live;

        public GameObject gameObject
        {
            get => owner;
            internal set => owner = value;
        }

        public Transform transform => owner?.transform;

        public override string name
        {
            get => owner != null ? owner.name : base.name;
            set { if (owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        public bool CompareTag(string tag) => owner.CompareTag(tag);

        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component[] GetComponents(Type type) => owner.GetComponents(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type) => owner.GetComponentInChildren(type, false);
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => owner.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => owner.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

        // Engine hooks for the stand-in's own components (not messages; same assembly only).
        internal virtual void EngineUpdate() { }
        internal virtual void EngineFixedUpdate() { }
        internal virtual void EngineOnDestroy() { }
        internal virtual void EngineAfterClone(Component original) { }

        internal virtual bool EngineEnabled => true;
    }

    public partial class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (owner != null) Engine.Sync(new System.Collections.Generic.List<GameObject> { owner });
            }
        }

        public bool isActiveAndEnabled => enabledFlag && owner != null && owner.activeInHierarchy;

        internal override bool EngineEnabled => enabledFlag;
    }
}
