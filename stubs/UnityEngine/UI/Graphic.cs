// Stand-in for Unity's UnityEngine.UI.Graphic (base of the drawn UI components; holds color only).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        [SerializeField]
        protected Color m_Color = Color.white;

        [SerializeField]
        private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
        [SerializeField]
        private bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }
    }
}
