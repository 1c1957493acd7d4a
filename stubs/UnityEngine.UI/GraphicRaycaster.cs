// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: raycasts against UI graphics (nothing is drawn, so nothing is hit).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
