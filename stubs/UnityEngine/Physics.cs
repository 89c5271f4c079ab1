// Stand-in for the Unity engine's physics queries: UnityEngine.Physics, RaycastHit, Ray, LayerMask.
namespace UnityEngine
{
    /// <summary>
    /// This stub holds no origin, unlike Unity's Ray, which also carries its origin.
    /// </summary>
    public struct Ray
    {
        internal Ray(Vector3 direction)
        {
            this.direction = direction.normalized;
        }

        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public struct LayerMask
    {
        private int mask;

        // Layer names as set in the project's tag manager: Unity's built-ins plus the game's own.
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Terrain", "Enemy" };

        public static implicit operator int(LayerMask mask) => mask.mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { mask = intVal };

        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] : "";
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName);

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

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(origin, direction, maxDistance, layerMask, null, out hitInfo);

        // Nearest hit along the ray among the scene's colliders; those under ignoredRoot (a moving body's own) are skipped.
        internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, Transform ignoredRoot,
            out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            foreach (var collider in Object.FindObjectsOfType<Collider>())
            {
                if (((1 << collider.gameObject.layer) & layerMask) == 0) continue;
                if (IsUnder(collider.transform, ignoredRoot)) continue;
                if (collider.CastRay(origin, dir, maxDistance, out RaycastHit hit) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        private static bool IsUnder(Transform t, Transform root)
        {
            for (; root != null && t != null; t = t.parent)
            {
                if (t == root) return true;
            }
            return false;
        }
    }
}
