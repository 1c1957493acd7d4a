using UnityEngine;

namespace RentaBex.Common.Plugin.Manager.Coroutine
{
    /// <summary>The MonoBehaviour on which <see cref="CoroutineManager"/> runs its coroutines.</summary>
    public class CoroutineHost : MonoBehaviour
    {
    }
}
