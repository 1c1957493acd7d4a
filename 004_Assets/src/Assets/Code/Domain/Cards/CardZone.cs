namespace Assets.Code.Domain.Cards
{
    public enum CardZone
    {
        InDiscard, InHand, InReserve, All, InPick, InCenter, InActive
    }
}
