// Stand-in for Unity's UnityEngine.UI.ScrollRect: a scroll view (content, viewport, vertical position) that notifies on moves.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private float m_VerticalNormalizedPosition;

        [field: SerializeField]
        public RectTransform content { get; set; }

        [field: SerializeField]
        public RectTransform viewport { get; set; }

        [field: SerializeField]
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float verticalNormalizedPosition
        {
            get => m_VerticalNormalizedPosition;
            // Unlike Unity, the stub just stores the value, moving no content, and reports x as 0.
            set
            {
                if (m_VerticalNormalizedPosition == value)
                {
                    return;
                }
                m_VerticalNormalizedPosition = value;
                onValueChanged.Invoke(new Vector2(0f, value));
            }
        }
    }
}
