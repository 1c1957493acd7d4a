using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>The session the game server opened for the connected player.</summary>
    [ProtoContract(Name = "Session")]
    public class Session
    {
    }
}
