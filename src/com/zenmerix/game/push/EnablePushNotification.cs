/*
 * Protobuf message type with no members, so it serializes empty.
 */
using ProtoBuf;

namespace com.zenmerix.game.push
{
    [ProtoContract(Name = "EnablePushNotification")]
    public class EnablePushNotification
    {
    }
}
