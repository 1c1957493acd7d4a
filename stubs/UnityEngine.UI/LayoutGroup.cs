// Stand-in for Unity's UnityEngine.UI.LayoutGroup and VerticalLayoutGroup: automatic child layout (padding kept as state).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        [field: SerializeField]
        public RectOffset padding { get; set; } = new RectOffset();
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }
}
