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
        Tmp = None,
        // The serializer's (SoldeLix) own names: four schemes, each numbering seven zones 0..6 on the
        // wire, set so that the writer and the reader of each field agree (All is never serialized)
        InPlay = InActive,
        Jailed = InCenter,
        Undefined = None,
        Discarded = InDiscard,
        Response = InReserve,
        ShotsFired = InCenter,
        TopOfDeck = None,
        _1_Refecence = InPick,
        _2_Deck = InDiscard,
        _3_Discard = InHand,
        _4_Exchange = InActive,
        _5_Blue = InReserve,
        _6_Movement = InCenter,
        _7_Shoot = None,
        playerHand = InPick,
        playerDeck = InDiscard,
        playerTable = InHand,
        playerInPlay = InActive,
        utilityDiscard = InReserve,
        utilityDeck = InCenter,
        utilityPlayed = None
    }
}
