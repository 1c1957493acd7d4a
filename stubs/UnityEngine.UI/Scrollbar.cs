// Stand-in for Unity's UnityEngine.UI.Scrollbar: a scroll position between 0 and 1, kept as state.
namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        [SerializeField]
        private float m_Value;

        public float value
        {
            get => m_Value;
            set => m_Value = Mathf.Clamp01(value);
        }
    }
}
