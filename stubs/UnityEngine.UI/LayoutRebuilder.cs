// Stand-in for Unity's UnityEngine.UI.LayoutRebuilder: there is no layout pass, so a rebuild has nothing to do.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
