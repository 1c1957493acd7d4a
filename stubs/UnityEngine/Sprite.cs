// Stand-in for Unity's UnityEngine.Sprite: a sprite asset (no image data).
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which builds the sprite from the texture region and pivot, this stub ignores
    /// all three arguments.
    /// </summary>
    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }
}
