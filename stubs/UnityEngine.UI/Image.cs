// Stand-in for Unity's UnityEngine.UI.Image: a UI graphic that shows a sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        [field: SerializeField]
        public Sprite sprite { get; set; }
    }
}
