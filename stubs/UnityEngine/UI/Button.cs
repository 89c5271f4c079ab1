// Stand-in for Unity's UnityEngine.UI.Button (a click invokes onClick while active and interactable).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public partial class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public partial class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }
}
