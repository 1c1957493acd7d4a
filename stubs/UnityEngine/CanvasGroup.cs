// Stand-in for Unity's UnityEngine.CanvasGroup: alpha and input switches for a UI subtree, kept as state.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField]
        public float alpha { get; set; } = 1f;

        [field: SerializeField]
        public bool interactable { get; set; } = true;

        [field: SerializeField]
        public bool blocksRaycasts { get; set; } = true;
    }
}
