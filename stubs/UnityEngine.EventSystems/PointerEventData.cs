// Stand-in for Unity's UnityEngine.EventSystems.PointerEventData: the payload of a pointer (mouse or touch) event.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        // Objects the pointer is over, innermost first.
        public List<GameObject> hovered = new List<GameObject>();

        public int pointerId { get; set; } = -1;
        public bool dragging { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }
}
