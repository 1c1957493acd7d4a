using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Leaves the lobby.</summary>
    [ProtoContract(Name = "ExitLobbyRequest")]
    public class ExitLobbyRequest
    {
    }
}
