// Stand-in for Unity's UnityEngine.EventSystems.BaseRaycaster: base of the components that find what a pointer is over.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        public virtual int sortOrderPriority => int.MinValue;
    }
}
