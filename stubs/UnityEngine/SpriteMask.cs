// Stand-in for Unity's UnityEngine.SpriteMask: a sprite-shaped mask, kept as state.
namespace UnityEngine
{
    public class SpriteMask : Renderer
    {
        [field: SerializeField]
        public float alphaCutoff { get; set; } = 0.2f;
    }
}
