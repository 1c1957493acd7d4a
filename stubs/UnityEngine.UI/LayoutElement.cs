// Stand-in for Unity's UnityEngine.UI.LayoutElement: size preferences for layout groups (-1 = unset).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [field: SerializeField]
        public virtual float preferredWidth { get; set; } = -1f;

        [field: SerializeField]
        public virtual float preferredHeight { get; set; } = -1f;
    }
}
