// Stand-in for Unity's UnityEngine.UI.ScrollRect (holds its content and normalized scroll positions).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class ScrollRect : UIBehaviour
    {
        [SerializeField]
        private RectTransform m_Content;

        [SerializeField]
        private bool m_Horizontal = true;

        [SerializeField]
        private bool m_Vertical = true;

        [SerializeField]
        private float m_HorizontalNormalizedPosition;

        [SerializeField]
        private float m_VerticalNormalizedPosition = 1f;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = Mathf.Clamp01(value); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(m_HorizontalNormalizedPosition, m_VerticalNormalizedPosition); }
            set
            {
                horizontalNormalizedPosition = value.x;
                verticalNormalizedPosition = value.y;
            }
        }
    }
}
