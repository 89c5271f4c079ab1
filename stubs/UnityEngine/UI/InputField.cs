// Stand-in for Unity's UnityEngine.UI.InputField (holds its text; change and end-of-edit events).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public partial class InputField : Selectable
    {
        [Serializable]
        public partial class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public partial class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        protected string m_Text = string.Empty;

        [SerializeField]
        private int m_CharacterLimit;

        [SerializeField]
        private Text m_TextComponent;

        [SerializeField]
        private Graphic m_Placeholder;

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        [SerializeField]
        private SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                var newText = value ?? string.Empty;
                if (m_CharacterLimit > 0 && newText.Length > m_CharacterLimit)
                {
                    newText = newText.Substring(0, m_CharacterLimit);
                }
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                if (m_TextComponent != null)
                {
                    m_TextComponent.text = newText;
                }
                onValueChanged.Invoke(newText);
            }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set { m_CharacterLimit = Math.Max(0, value); }
        }

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged ?? (m_OnValueChanged = new OnChangeEvent()); }
            set { m_OnValueChanged = value; }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit ?? (m_OnEndEdit = new SubmitEvent()); }
            set { m_OnEndEdit = value; }
        }

        public void DeactivateInputField()
        {
            onEndEdit.Invoke(m_Text);
        }
    }
}
