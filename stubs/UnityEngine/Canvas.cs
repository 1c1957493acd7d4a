// Stand-in for Unity's UnityEngine.Canvas (with RenderMode): the root of a UI hierarchy, kept as state.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed class Canvas : Behaviour
    {
        [field: SerializeField]
        public RenderMode renderMode { get; set; }

        [field: SerializeField]
        public int sortingOrder { get; set; }

        [field: SerializeField]
        public bool overrideSorting { get; set; }

        [field: SerializeField]
        public string sortingLayerName { get; set; } = "Default";

        // Layout is never pending in the stand-in, so there is nothing to flush.
        public static void ForceUpdateCanvases()
        {
        }
    }
}
