// Stand-in for the Unity engine's UnityEngine.Transform, RectTransform, Rect and Canvas (local pose, parenting, world conversions).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 localPositionValue = Vector3.zero;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        internal virtual void CopyPoseFrom(Transform other)
        {
            localPositionValue = other.localPositionValue;
            localRotationValue = other.localRotationValue;
            localScaleValue = other.localScaleValue;
        }

        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Quaternion localRotation
        {
            get => localRotationValue;
            set => localRotationValue = Quaternion.Normalize(value);
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotationValue.eulerAngles;
            set => localRotationValue = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue);
            set => localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue;
            set => localRotationValue = Quaternion.Normalize(parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value);
        }

        /// <summary>
        /// The scales are multiplied axis by axis and parent rotations are ignored, while Unity
        /// derives lossyScale from the world matrix, so the two can differ under a rotated parent
        /// with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value, true);
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentTransform)) return;
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            Transform oldRoot = root;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else gameObject.keepOnLoad = oldRoot.gameObject.keepOnLoad;
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScaleValue = p == null ? worldScale : Divide(worldScale, p.lossyScale);
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.Sync(Engine.Subtree(gameObject));
        }

        private static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

        public Transform GetChild(int index) => children[index];

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.children.Find(child => child.gameObject.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public Transform FindChild(string n) => Find(n);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            return Divide(Quaternion.Inverse(localRotationValue) * (local - localPositionValue), localScaleValue);
        }

        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 local = localRotationValue * Vector3.Scale(localScaleValue, v);
            return parentTransform == null ? local : parentTransform.TransformVector(local);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; } = Vector2.zero;
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta + Vector2.Scale(anchorMax - anchorMin, ParentSize());
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        private Vector2 ParentSize()
        {
            Canvas canvas = gameObject.GetComponent<Canvas>();
            if (canvas != null) return new Vector2(Screen.width, Screen.height) / canvas.scaleFactor;
            if (parentTransform is RectTransform rt) return rt.rect.size;
            return new Vector2(Screen.width, Screen.height);
        }

        internal override void CopyPoseFrom(Transform other)
        {
            base.CopyPoseFrom(other);
            var rt = (RectTransform)other;
            anchorMin = rt.anchorMin;
            anchorMax = rt.anchorMax;
            anchoredPosition = rt.anchoredPosition;
            sizeDelta = rt.sizeDelta;
            pivot = rt.pivot;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public Vector2 size => new Vector2(width, height);
        public Vector2 center => new Vector2(x + width / 2f, y + height / 2f);
    }

    // Screen-space overlay, scale factor 1.
    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// Always 1 here, while in Unity a CanvasScaler or a direct assignment changes the scale
        /// factor.
        /// </summary>
        public float scaleFactor => 1f;
    }
}
