// Stand-in for Unity's UnityEngine.Touch: one finger on the touch screen.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }
}
