namespace Assets.Code.Domain.Cards
{
    public enum CardZone
    {
        /// <summary>
        /// None follows the aliases and takes InActive + 1 (7), so adding a zone shifts it as Unity
        /// stores enums as ints.
        /// </summary>
        InDiscard, InHand, InReserve, All, InPick, InCenter, InActive,
        // Other names of the zones above (All is InHand | InReserve)
        Discard = InDiscard,
        DISCARD = InDiscard,
        Hand = InHand,
        HAND = InHand,
        Hands = InHand,
        Reserve = InReserve,
        RESERVE = InReserve,
        Table = InReserve,
        TABLE = InReserve,
        ALL = All,
        Deck = InPick,
        Draw = InPick,
        Slot = InPick,
        DrawForAllZone = InCenter,
        BOARD = InCenter,
        ACTIVE = InActive,
        ActiveCard = InActive,
        // A card held by no zone (a card made up for a check, or already played)
        None
    }
}
