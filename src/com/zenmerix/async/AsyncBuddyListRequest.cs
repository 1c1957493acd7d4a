using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Asks for the player's buddy list.</summary>
    [ProtoContract(Name = "AsyncBuddyListRequest")]
    public class AsyncBuddyListRequest
    {
    }
}
