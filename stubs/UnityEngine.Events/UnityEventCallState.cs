// Stand-in for Unity's UnityEngine.Events.UnityEventCallState: when a persistent (inspector) listener runs.
namespace UnityEngine.Events
{
    public enum UnityEventCallState
    {
        Off = 0,
        EditorAndRuntime = 1,
        RuntimeOnly = 2
    }
}
