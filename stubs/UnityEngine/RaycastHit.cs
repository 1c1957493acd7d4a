// Stand-in for Unity's UnityEngine.RaycastHit: what a physics ray hit (never filled, since Physics hits nothing).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }
}
