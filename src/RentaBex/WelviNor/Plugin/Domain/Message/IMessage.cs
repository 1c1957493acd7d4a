using ProtoBuf;

namespace RentaBex.WelviNor.Plugin.Domain.Message
{
    /// <summary>A message that the players of an online game send to each other.</summary>
    [ProtoContract()]
    public interface IMessage
    {
    }
}
