// Stand-in for Unity's UnityEngine.Collider, BoxCollider and MeshCollider: collision shapes, kept as state.
namespace UnityEngine
{
    public class Collider : Component
    {
        [field: SerializeField]
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField]
        public Vector3 center { get; set; }

        [field: SerializeField]
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class MeshCollider : Collider
    {
        [field: SerializeField]
        public Mesh sharedMesh { get; set; }
    }
}
