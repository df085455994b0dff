// Stand-in of Unity's UI: InputField (text, caret and character limit; setting the text of an active field raises onValueChanged;
// selecting or clicking the field focuses it, losing the selection ends the focus; while focused, the frame's typed text
// (Input.inputString) goes in at the caret, character by character).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private Graphic m_Placeholder;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        private int m_CaretPosition;

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; } }

        // Longer text is cut to the limit (0 = no limit).
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Mathf.Max(0, value);
                text = m_Text;
            }
        }

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? string.Empty;
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit)
                    v = v.Substring(0, m_CharacterLimit);
                if (v == m_Text)
                    return;
                m_Text = v;
                if (m_CaretPosition > m_Text.Length)
                    m_CaretPosition = m_Text.Length;
                // A field switched off takes the text without telling its listeners.
                if (isActiveAndEnabled)
                    m_OnValueChanged.Invoke(m_Text);
            }
        }

        // Kept within [0, text length].
        public int caretPosition
        {
            get { return m_CaretPosition; }
            set { m_CaretPosition = Mathf.Clamp(value, 0, m_Text.Length); }
        }

        private bool m_Focused;

        public void ActivateInputField() { m_Focused = true; }

        public void DeactivateInputField() { m_Focused = false; }

        public override void OnSelect(BaseEventData eventData) { ActivateInputField(); }

        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); }

        public virtual void OnPointerClick(PointerEventData eventData) { ActivateInputField(); }

        // Each typed character goes in at the caret, the caret moves past it, then onValueChanged is
        // raised; control characters are not text.
        private void Update()
        {
            if (!m_Focused) return;
            foreach (char c in Input.inputString)
            {
                if (char.IsControl(c) || (m_CharacterLimit > 0 && m_Text.Length >= m_CharacterLimit)) continue;
                m_Text = m_Text.Insert(m_CaretPosition, c.ToString());
                m_CaretPosition++;
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }
}
