/*
 * Chooses which players receive a message. The binary comments show each value as a bit pattern.
 */
namespace Assets.Code.Model.Distant
{
    public enum MessageReceiver
    {
        CurrentPlayer = 1, // 0001
        TargetPlayer = 2, // 0010
        AllExceptCurrentPlayerAndTarget = 5, // 0101
        AllExceptCurrentPlayer = 7, // 0111
        All = 8, // 1000
    }
}
