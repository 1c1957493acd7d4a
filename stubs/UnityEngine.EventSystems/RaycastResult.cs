// Stand-in for Unity's UnityEngine.EventSystems.RaycastResult: one hit of a UI raycast.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public Vector2 screenPosition;
    }
}
