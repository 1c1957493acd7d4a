// Stand-in for Unity's UnityEngine.Rendering.SortingGroup: draw order of a group of renderers, kept as state.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        [field: SerializeField]
        public string sortingLayerName { get; set; } = "Default";

        [field: SerializeField]
        public int sortingOrder { get; set; }
    }
}
