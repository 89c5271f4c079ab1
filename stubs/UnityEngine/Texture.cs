// Stand-in for Unity's UnityEngine.Texture, Texture2D and Sprite (image assets the UI holds; no pixels).
namespace UnityEngine
{
    public partial class Texture : Object
    {
        private int m_Width;
        private int m_Height;

        public virtual int width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }

        public virtual int height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
    }

    public sealed partial class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed partial class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;
        private Vector2 m_Pivot;

        private Sprite()
        {
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        public Rect rect
        {
            get { return m_Rect; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, name = texture != null ? texture.name : string.Empty };
        }
    }
}
