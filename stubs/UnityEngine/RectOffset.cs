// Stand-in for Unity's UnityEngine.RectOffset: left/right/top/bottom padding, as used by layout groups.
using System;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        [field: SerializeField]
        public int left { get; set; }

        [field: SerializeField]
        public int right { get; set; }

        [field: SerializeField]
        public int top { get; set; }

        [field: SerializeField]
        public int bottom { get; set; }

        public int horizontal => left + right;
        public int vertical => top + bottom;
    }
}
