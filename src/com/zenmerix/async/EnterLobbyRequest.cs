using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>Enters the lobby: the server then pushes the open games and the lobby's players.</summary>
    [ProtoContract(Name = "EnterLobbyRequest")]
    public class EnterLobbyRequest
    {
    }
}
