// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData: the payload of any UI event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
