// Stand-in for Unity's UnityEngine.UI.ContentSizeFitter: resizes to its content; there is no layout pass to run.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ContentSizeFitter : UIBehaviour
    {
        public virtual void SetLayoutVertical()
        {
        }
    }
}
