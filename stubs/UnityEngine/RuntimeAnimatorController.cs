// Stand-in for Unity's UnityEngine.RuntimeAnimatorController: an animator controller asset.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
