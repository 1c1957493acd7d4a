// Stand-in for Unity's UnityEngine.Sprite: a sprite asset (no image data).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
