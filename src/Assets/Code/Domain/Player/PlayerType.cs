/*
 * Lists the kinds of seat a player can occupy. The aliases after AIExpert share values, so Robot,
 * Computer, AI and BotLocal all equal AIEasy.
 */
namespace Assets.Code.Domain.Player
{
    public enum PlayerType
    {
        Empty, Local, OnlineFriend, OnlineFreeSlot, AIEasy, AINormal, AIExpert,
        // Other names of the types above
        Human = Local,
        HUMAN = Local,
        Online = OnlineFriend,
        RemotelyControlled = OnlineFriend,
        EmptySlot = OnlineFreeSlot,
        Robot = AIEasy,
        Computer = AIEasy,
        AI = AIEasy,
        BotLocal = AIEasy,
        RobotEnhanced = AINormal,
        RobotExpert = AIExpert
    }
}
