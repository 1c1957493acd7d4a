// Stand-in for TextMesh Pro's TMPro.TextMeshPro: a TMP text drawn in the 3D world.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
