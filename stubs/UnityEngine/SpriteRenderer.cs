// Stand-in for Unity's UnityEngine.SpriteRenderer (with SpriteMaskInteraction): a 2D sprite renderer, kept as state.
namespace UnityEngine
{
    public enum SpriteMaskInteraction
    {
        None = 0,
        VisibleInsideMask = 1,
        VisibleOutsideMask = 2
    }

    public sealed class SpriteRenderer : Renderer
    {
        [field: SerializeField]
        public Sprite sprite { get; set; }

        [field: SerializeField]
        public Color color { get; set; } = Color.white;

        [field: SerializeField]
        public SpriteMaskInteraction maskInteraction { get; set; }
    }
}
