// Stand-in for Unity's UnityEngine.UI.ColorBlock: the tints a Selectable uses per state.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [field: SerializeField]
        public Color pressedColor { get; set; }

        [field: SerializeField]
        public Color disabledColor { get; set; }

        [field: SerializeField]
        public float fadeDuration { get; set; }
    }
}
