// Stand-in for Unity's UnityEngine.EventSystems.PhysicsRaycaster: raycasts against 3D colliders (which the stand-in never hits).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class PhysicsRaycaster : BaseRaycaster
    {
        [field: SerializeField]
        public LayerMask eventMask { get; set; } = -1;

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
