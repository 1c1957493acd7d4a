// Stand-in for Unity's UnityEngine.UI.Selectable: base of interactive UI controls (interactable, colours, pointer state).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }

        [SerializeField]
        private bool m_Interactable = true;

        private bool isPointerDown;

        [field: SerializeField]
        public ColorBlock colors { get; set; } = new ColorBlock
        {
            pressedColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f),
            disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f),
            fadeDuration = 0.1f
        };

        [field: SerializeField]
        public Graphic targetGraphic { get; set; }

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value)
                {
                    return;
                }
                m_Interactable = value;
                DoStateTransition(currentSelectionState, false);
            }
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable())
                {
                    return SelectionState.Disabled;
                }
                // Unlike Unity, no Highlighted or Selected state is ever reported: only Disabled,
                // Pressed or Normal.
                return isPointerDown ? SelectionState.Pressed : SelectionState.Normal;
            }
        }

        public virtual bool IsInteractable() => m_Interactable;

        // There is no EventSystem to hold the selection.
        public virtual void Select()
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Unity reacts only to the left button and also selects the control; this stub counts
            // any button.
            isPointerDown = true;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            isPointerDown = false;
            DoStateTransition(currentSelectionState, false);
        }

        // Unity tints targetGraphic here; Graphic.CrossFadeColor has no visible effect in the stand-in.
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
        }
    }
}
