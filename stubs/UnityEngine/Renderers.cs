// Stand-in for the Unity engine's renderers and their assets: UnityEngine.Renderer, MeshRenderer, LineRenderer, Material, Shader, Bounds (values only, nothing drawn).
namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Never null: any name gives a new shader, where Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader { get; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
        }

        /// <summary>
        /// Ignores the value, unlike Unity, which stores it on the material.
        /// </summary>
        public void SetFloat(string name, float value) { }
    }

    // An axis-aligned box.
    public struct Bounds
    {
        private Vector3 center;
        private Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public void Encapsulate(Bounds bounds)
        {
            Encapsulate(bounds.min);
            Encapsulate(bounds.max);
        }

        private void Encapsulate(Vector3 point)
        {
            Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
            extents = (hi - lo) * 0.5f;
            center = lo + extents;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] m_Materials = new Material[0];
        private bool instanced;

        // This renderer's own copies of its materials, made on first use (like Unity's material instances).
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    instanced = true;
                    for (int i = 0; i < m_Materials.Length; i++)
                    {
                        if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                    }
                }
                return (Material[])m_Materials.Clone();
            }
        }

        public Material material
        {
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                instanced = true;
            }
        }

        // World bounds of the object's colliders (there is no mesh), or a unit box at its position when it has none.
        public Bounds bounds
        {
            get
            {
                var colliders = GetComponents<Collider>();
                if (colliders.Length == 0) return new Bounds(transform.position, Vector3.one);
                Bounds result = colliders[0].bounds;
                for (int i = 1; i < colliders.Length; i++) result.Encapsulate(colliders[i].bounds);
                return result;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;

        /// <summary>
        /// These two ignore their arguments and keep no points, unlike Unity's LineRenderer, which
        /// stores them.
        /// </summary>
        public void SetVertexCount(int count) { }
        public void SetPosition(int index, Vector3 position) { }
    }
}
