namespace Assets.Code.Domain.Player
{
    public enum PlayerType
    {
        Empty, Local, OnlineFriend, OnlineFreeSlot, AIEasy, AINormal, AIExpert
    }
}
