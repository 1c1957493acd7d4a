// Stand-in for TextMesh Pro's TMPro.TMP_Text: base of TMP text components (text and alpha, on top of Graphic's colour).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [field: SerializeField]
        public virtual string text { get; set; } = string.Empty;

        public float alpha
        {
            get => color.a;
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }
    }
}
