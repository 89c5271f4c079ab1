// Stand-in for the Unity engine's renderers and their assets: UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer, Material, Shader (values only, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        /// <summary>
        /// The shader of that name, the same object for every call with the name.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!found.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader { name = name };
                found[name] = shader;
            }
            return shader;
        }

        internal static void ClearFound()
        {
            found.Clear();
        }
    }

    public partial class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (var pair in source.floats) floats[pair.Key] = pair.Value;
            foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public bool HasProperty(string name)
        {
            return name == "_Color" || floats.ContainsKey(name) || colors.ContainsKey(name);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetInt(string name, int value) { SetFloat(name, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name)
        {
            Color value;
            return colors.TryGetValue(name, out value) ? value : Color.white;
        }
    }

    public partial class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";

        private bool instanced;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        /// <summary>
        /// This renderer's own copies of its materials, made on first use (like Unity's material instances).
        /// </summary>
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
            set
            {
                sharedMaterials = value;
                instanced = true;
            }
        }

        public Material material
        {
            get
            {
                var all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        /// <summary>
        /// World bounds of the object's colliders, or a unit box at its position when it has none.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                bool any = false;
                var result = new Bounds(transform.position, Vector3.zero);
                foreach (var collider in GetComponents<Collider>())
                {
                    if (!any) result = collider.bounds;
                    else result.Encapsulate(collider.bounds);
                    any = true;
                }
                return any ? result : new Bounds(transform.position, Vector3.one);
            }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class SkinnedMeshRenderer : Renderer
    {
    }

    public partial class LineRenderer : Renderer
    {
        [SerializeField] private bool m_UseWorldSpace = true;
        [SerializeField] private Vector3[] m_Positions = new Vector3[0];
        [SerializeField] private float m_StartWidth = 1f;
        [SerializeField] private float m_EndWidth = 1f;

        public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }
        public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
        public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { System.Array.Resize(ref m_Positions, Mathf.Max(0, value)); }
        }

        public int numPositions { get { return positionCount; } set { positionCount = value; } }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetWidth(float start, float end)
        {
            m_StartWidth = start;
            m_EndWidth = end;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index)
        {
            return index >= 0 && index < m_Positions.Length ? m_Positions[index] : Vector3.zero;
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i];
        }

        public int GetPositions(Vector3[] positions)
        {
            int n = Mathf.Min(positions.Length, m_Positions.Length);
            for (int i = 0; i < n; i++) positions[i] = m_Positions[i];
            return n;
        }
    }
}
