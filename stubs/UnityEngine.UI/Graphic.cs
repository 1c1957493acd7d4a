// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic: base of drawable UI elements (colour, raycast target).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField]
        public virtual Color color { get; set; } = Color.white;

        [field: SerializeField]
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;

        // Unity tints the CanvasRenderer here, not Graphic.color; nothing is rendered, so there is nothing to tint.
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
