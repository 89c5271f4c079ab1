// Stand-in for the Unity engine's colliders: UnityEngine.Collider, SphereCollider, BoxCollider (ray tests in world space).
namespace UnityEngine
{
    public abstract partial class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private bool m_IsTrigger;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        public abstract Bounds bounds { get; }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return CastRay(ray.origin, ray.direction, maxDistance, out hitInfo);
        }

        /// <summary>
        /// Nearest entry of the ray into this collider; a ray that starts inside does not hit it (like Unity).
        /// </summary>
        internal bool CastRay(Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            float distance;
            Vector3 normal;
            if (!Intersect(origin, direction.normalized, out distance, out normal) || distance > maxDistance)
            {
                return false;
            }
            hit.point = origin + direction.normalized * distance;
            hit.normal = normal;
            hit.distance = distance;
            hit.collider = this;
            return true;
        }

        internal abstract bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal);
    }

    public partial class SphereCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal Vector3 worldCenter { get { return transform.TransformPoint(m_Center); } }

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return m_Radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get
            {
                float r = worldRadius;
                return new Bounds(worldCenter, new Vector3(r, r, r) * 2f);
            }
        }

        internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c = worldCenter;
            float r = worldRadius;
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, dir);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f) return false;
            if (b > 0f) return false;
            float disc = b * b - cc;
            if (disc < 0f) return false;
            distance = -b - Mathf.Sqrt(disc);
            if (distance < 0f) distance = 0f;
            normal = (origin + dir * distance - c).normalized;
            return true;
        }
    }

    public partial class BoxCollider : Collider
    {
        [SerializeField] private Vector3 m_Center = Vector3.zero;
        [SerializeField] private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        /// <summary>
        /// The box in world space: its center, its three unit axes and its half sizes along them.
        /// </summary>
        private void WorldBox(out Vector3 c, out Vector3[] axes, out Vector3 half)
        {
            Transform t = transform;
            Quaternion rot = t.rotation;
            Vector3 s = t.lossyScale;
            c = t.TransformPoint(m_Center);
            axes = new[] { rot * Vector3.right, rot * Vector3.up, rot * Vector3.forward };
            half = new Vector3(Mathf.Abs(m_Size.x * s.x), Mathf.Abs(m_Size.y * s.y), Mathf.Abs(m_Size.z * s.z)) * 0.5f;
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 c, half;
                Vector3[] a;
                WorldBox(out c, out a, out half);
                var ext = new Vector3(
                    Mathf.Abs(a[0].x) * half.x + Mathf.Abs(a[1].x) * half.y + Mathf.Abs(a[2].x) * half.z,
                    Mathf.Abs(a[0].y) * half.x + Mathf.Abs(a[1].y) * half.y + Mathf.Abs(a[2].y) * half.z,
                    Mathf.Abs(a[0].z) * half.x + Mathf.Abs(a[1].z) * half.y + Mathf.Abs(a[2].z) * half.z);
                return new Bounds(c, ext * 2f);
            }
        }

        internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c, half;
            Vector3[] axes;
            WorldBox(out c, out axes, out half);
            Vector3 d = origin - c;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                float e = half[i];
                float p = Vector3.Dot(axes[i], d);
                float q = Vector3.Dot(axes[i], dir);
                if (Mathf.Abs(q) < 1e-9f)
                {
                    if (Mathf.Abs(p) > e) return false;
                    continue;
                }
                float t1 = (-e - p) / q, t2 = (e - p) / q, sign = -1f;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                    sign = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    enterAxis = i;
                    enterSign = sign;
                }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (enterAxis < 0 || tMin < 0f) return false;
            distance = tMin;
            normal = axes[enterAxis] * enterSign;
            return true;
        }
    }
}
