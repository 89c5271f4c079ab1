// Stand-in for the Unity engine's UnityEngine.Component and UnityEngine.Behaviour.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Component also has TryGetComponent and SendMessage; this stub forwards only the
    /// lookups below.
    /// </summary>
    public class Component : Object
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

        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

        // Engine hooks for the stand-in's own components (not messages).
        internal virtual void EngineUpdate() { }
        internal virtual void EngineFixedUpdate() { }
        internal virtual void EngineOnDestroy() { }
        internal virtual bool EngineEnabled => true;
    }

    /// <summary>
    /// Unity's Behaviour also has isActiveAndEnabled, which is missing here.
    /// </summary>
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (owner != null) Engine.Sync(new List<GameObject> { owner });
            }
        }

        internal override bool EngineEnabled => enabledFlag;
    }
}
