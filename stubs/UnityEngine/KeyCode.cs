// Stand-in for Unity's UnityEngine.KeyCode: the keys the game asks Input about (Unity's values).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        D = 100,
        Q = 113,
        R = 114,
        LeftShift = 304,
        LeftControl = 306,
        LeftAlt = 308
    }
}
