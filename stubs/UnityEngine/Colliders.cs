// Stand-in for the Unity engine's colliders: UnityEngine.Collider, SphereCollider, BoxCollider (ray tests in world space).
namespace UnityEngine
{
    /// <summary>
    /// Unity's Collider also has enabled, isTrigger and a physics material; this stub has none, so
    /// every collider is a solid ray target.
    /// </summary>
    public abstract class Collider : Component
    {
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

        // Nearest entry of the ray (dir normalized) into this collider; a ray that starts inside does not hit it (like Unity).
        internal bool CastRay(Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = default;
            if (!Intersect(origin, dir, out float distance, out Vector3 normal) || distance > maxDistance) return false;
            hit = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = this };
            return true;
        }

        internal abstract bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal);
    }

    public class SphereCollider : Collider
    {
        /// <summary>
        /// Unity's SphereCollider also has a center offset; this one is always centered on the
        /// transform position.
        /// </summary>
        public float radius = 0.5f;

        private float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }

        public override Bounds bounds => new Bounds(transform.position, Vector3.one * (worldRadius * 2f));

        internal override bool Intersect(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c = transform.position;
            float r = worldRadius;
            Vector3 m = origin - c;
            float b = Vector3.Dot(m, dir);
            float cc = Vector3.Dot(m, m) - r * r;
            if (cc <= 0f || b > 0f || b * b - cc < 0f) return false;
            distance = Mathf.Max(0f, -b - Mathf.Sqrt(b * b - cc));
            normal = (origin + dir * distance - c).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// Unlike Unity's BoxCollider, there is no center offset here, so the box always sits on
        /// the transform position.
        /// </summary>
        public Vector3 size = Vector3.one;

        // The box in world space: its center, its three unit axes and its half sizes along them.
        private void WorldBox(out Vector3 c, out Vector3[] axes, out Vector3 half)
        {
            Quaternion rot = transform.rotation;
            Vector3 s = transform.lossyScale;
            c = transform.position;
            axes = new[] { rot * Vector3.right, rot * Vector3.up, rot * Vector3.forward };
            half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
        }

        public override Bounds bounds
        {
            get
            {
                WorldBox(out Vector3 c, out Vector3[] a, out Vector3 half);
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
            WorldBox(out Vector3 c, out Vector3[] axes, out Vector3 half);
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
                    (t1, t2) = (t2, t1);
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
