// Stand-in for the Unity engine's physics queries: UnityEngine.Physics, RaycastHit, Ray, LayerMask.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public partial struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }

        public override string ToString()
        {
            return "Origin: " + m_Origin + ", Dir: " + m_Direction;
        }
    }

    public partial struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public partial struct LayerMask
    {
        private int m_Mask;

        // Layer names as set in the project's tag manager: Unity's built-ins plus the game's own.
        private static readonly string[] names = BuildNames();

        private static string[] BuildNames()
        {
            var n = new string[32];
            for (int i = 0; i < 32; i++) n[i] = "";
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            n[8] = "Terrain";
            n[9] = "Enemy";
            return n;
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < 32 ? names[layer] : "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return System.Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var layerName in layerNames)
            {
                int layer = NameToLayer(layerName);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }

    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity = DefaultGravity;
        public static bool queriesHitTriggers = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, maxDistance, layerMask, HitsTriggers(queryTriggerInteraction), null, out hitInfo);
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hit;
            return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            bool triggers = HitsTriggers(queryTriggerInteraction);
            foreach (var collider in ActiveColliders())
            {
                RaycastHit hit;
                if (Accepts(collider, layerMask, triggers, null) && collider.CastRay(origin, dir, maxDistance, out hit))
                {
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        private static bool HitsTriggers(QueryTriggerInteraction q)
        {
            return q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
        }

        /// <summary>
        /// Enabled colliders on objects active in the scene (prefabs are not in it).
        /// </summary>
        internal static IEnumerable<Collider> ActiveColliders()
        {
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider != null && collider.enabled && collider.gameObject.activeInHierarchy)
                {
                    yield return collider;
                }
            }
        }

        private static bool Accepts(Collider collider, int layerMask, bool triggers, Transform ignoredRoot)
        {
            if (((1 << collider.gameObject.layer) & layerMask) == 0) return false;
            if (collider.isTrigger && !triggers) return false;
            if (ignoredRoot != null)
            {
                for (var t = collider.transform; t != null; t = t.parent)
                {
                    if (t == ignoredRoot) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Nearest hit along the ray; colliders under ignoredRoot (a moving body's own) are skipped.
        /// </summary>
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, bool triggers,
            Transform ignoredRoot, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            foreach (var collider in ActiveColliders())
            {
                RaycastHit hit;
                if (Accepts(collider, layerMask, triggers, ignoredRoot) && collider.CastRay(origin, dir, maxDistance, out hit)
                    && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }
}
