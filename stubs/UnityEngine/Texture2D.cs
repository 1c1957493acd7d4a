// Stand-in for Unity's UnityEngine.Texture2D: a texture asset (no pixels); whiteTexture is Unity's built-in 4x4 white texture.
namespace UnityEngine
{
    public class Texture2D : Object
    {
        public static Texture2D whiteTexture { get; } = new Texture2D { name = "UnityWhite" };

        /// <summary>
        /// This is always 4 for every texture in this stub; Unity reports each texture's own size.
        /// </summary>
        public int width => 4;

        public int height => 4;
    }
}
