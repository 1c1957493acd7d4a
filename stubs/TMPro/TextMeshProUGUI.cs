// Stand-in for TextMesh Pro's TMPro.TextMeshProUGUI: a TMP text drawn on a UI canvas.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
