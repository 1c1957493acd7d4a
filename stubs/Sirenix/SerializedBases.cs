// Stand-in for Odin's serialized base classes: plain MonoBehaviour and ScriptableObject (Odin's extra serialization is not rebuilt).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedMonoBehaviour : MonoBehaviour
    {
    }

    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }
}
