/// <summary>
/// Named points in the game and UI flow, from turn popups and card distribution to card selection,
/// card play and the player's turn.
/// </summary>
public enum GameEvents
{
    BeforePlayerTurnPopupIsShownStep1,
    BeforePlayerTurnPopupIsShownStep2,
    AfterFirstTurnPopupIsShown,

    AfterCardsAreDistributed,

    LargeCarouselIsShown,

    CardsIsInFrontInLargeCarousel,

    AfterPlayerCanvasIsEnabled,

    CardReleased,

    CardSelected,

    MainPlayerPlayBack,

    BeforePlayCard,
    AfterPlayCard,

    PlayerTurn,
}
