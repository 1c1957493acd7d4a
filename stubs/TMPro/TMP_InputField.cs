// Stand-in for TextMesh Pro's TMPro.TMP_InputField: editable text whose changes notify onValueChanged; onEndEdit, which
// the user's end of edit (Enter, or a press elsewhere) would send: with no keyboard here, the start sends it for the user.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = string.Empty;

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [field: SerializeField]
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        [field: SerializeField]
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public string text
        {
            get => m_Text;
            set
            {
                string newText = value ?? string.Empty;
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                selectionFocusPosition = Math.Min(selectionFocusPosition, m_Text.Length);
                onValueChanged.Invoke(m_Text);
            }
        }

        [field: SerializeField]
        public int selectionFocusPosition { get; set; }

        // Focus needs an EventSystem and keyboard, which the stand-in does not have.
        public void ActivateInputField()
        {
        }

        public void MoveTextEnd(bool shift)
        {
            selectionFocusPosition = m_Text.Length;
        }
    }
}
