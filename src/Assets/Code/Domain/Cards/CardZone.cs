namespace Assets.Code.Domain.Cards
{
    public enum CardZone
    {
        InDiscard, InHand, InReserve, All, InPick, InCenter, InActive,
        // Other names of the zones above (All is InHand | InReserve)
        Discard = InDiscard,
        DISCARD = InDiscard,
        Hand = InHand,
        HAND = InHand,
        Hands = InHand,
        CurrentPlayerHand = InHand,
        YourHand = InHand,
        Reserve = InReserve,
        RESERVE = InReserve,
        Table = InReserve,
        TABLE = InReserve,
        PlayerThrown = InReserve,
        ALL = All,
        Pile = All,
        Deck = InPick,
        Draw = InPick,
        Slot = InPick,
        DrawForAllZone = InCenter,
        DawnCardPiles = InCenter,
        BOARD = InCenter,
        Active = InActive,
        ACTIVE = InActive,
        ActiveCard = InActive,
        YourRow4 = InActive,
        // A card held by no zone (a card made up for a check, or already played)
        None,
        Tmp = None
    }
}
