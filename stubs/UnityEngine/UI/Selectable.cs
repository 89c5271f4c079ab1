// Stand-in for Unity's UnityEngine.UI.Selectable (interactable flag; pointer down/up accepted like Unity's).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}
