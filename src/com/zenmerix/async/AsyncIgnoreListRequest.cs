using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Asks for the player's ignore list.</summary>
    [ProtoContract(Name = "AsyncIgnoreListRequest")]
    public class AsyncIgnoreListRequest
    {
    }
}
