// Stand-in for TextMesh Pro's TMPro.TMP_SelectionCaret: the caret graphic of a TMP_InputField.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_SelectionCaret : MaskableGraphic
    {
    }
}
