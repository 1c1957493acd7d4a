/*
 * Contract between game logic and the scene presentation. It covers card movement between zones,
 * carousels, popups, the slot machine, shooting, life and death animations, jail and game over.
 * Most methods return IEnumerator so callers can yield on them as Unity coroutines until the
 * presentation finishes. The IEnumerator<YieldUserInteraction> methods additionally let the caller
 * read typed values while waiting on the player. Players are addressed by integer id, and
 * GetPlayerUI and GetPlayerCardUI map model objects back to their UI.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Domain.Cards;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.UI;
using Assets.Code.View;
using Assets.Code.View.Game.UI;

public interface IGameView
{
    IEnumerator MoveCardToDiscard(Card card, bool moveCardToCenterTable);

    IEnumerator MoveCardToActive(Card card);

    IEnumerator MoveCardToReserve(Card card, int targetPlayerId);

    IEnumerator MoveCardToHand(Card card, int targetPlayerId, bool moveCardToCenterTable);

    /// <summary>
    /// The general form of the MoveCardTo* methods: it takes an explicit destination player and
    /// zone, and forceShowBack defaults to false.
    /// </summary>
    IEnumerator MoveCard(Card card, int toPlayerId, CardZone toCardZone, bool moveCardToCenterTable, bool forceShowBack = false);

    IEnumerator ShowAbility(int targetPlayerId);

    IEnumerator EquipWeapon(int targetPlayerId, DataWeapon dataWeapon);

    IEnumerator ShowAIPlayingCard(Card card, int targetPlayerId);

    void ClosePlayerTabPanel();

    void ToggleCardCarousel(Carousel currentCarousel, Carousel newCarousel, int selectedCardIndex = 0);
    
    void ShowPlayerTabsPanel(int playerIndex, int index);

    void PutCard();

    /// <summary>
    /// Both arguments default to null, so it can be shown without an activated card or player.
    /// </summary>
    IEnumerator ShowSlotMachine(Card activatedCard = null, Player player = null);
    IEnumerator HideSlotMachine(bool moveCardToPlayer);

    IEnumerator ShowCardSlotMachine(Card cardToShow, bool isSuccess);

    IEnumerator ShowPlayerTurnPopup(Player currentPlayer, Player mainPlayer, Card currentCard);

    void HideCarousels(bool immediate, bool withDelay);

    /// <summary>
    /// The typed enumerator lets the caller inspect each yielded YieldUserInteraction while the
    /// message is open.
    /// </summary>
    IEnumerator<YieldUserInteraction> ShowMessage(string questionText, MessageType messageType);

    /// <summary>
    /// quantityToSelect and isSelectionMandatory set how many cards the player picks and whether
    /// picking can be skipped.
    /// </summary>
    IEnumerator<YieldUserInteraction> ShowLargeCarousel(List<Card> cards, int quantityToSelect, bool isSelectionMandatory, SelectionMode selecionMode, string turnInformation, int selectedCardIndex = 0);
    
    IEnumerator HideLargeCarousel(List<Card> selectedCards = null, CardZone? cardZone = null, bool hideMiniCarousel = false, bool refreshBoard = true);

    IEnumerator StartGame();

    void RefreshBoard(bool refreshSymbols = true, bool refreshCards = true);

    IEnumerator RefreshPlayerCards(int playerId);

    void RefreshButtons();

    IEnumerator ActivateLocalPlayerInfos(bool waitForCompletion);

    IEnumerator<YieldUserInteraction> ChoosePlayer(List<Player> list, string message);
    
    IEnumerator ShowJail(int playerIndex);

    void DeactivateSpecialActionButton();
    
    IEnumerator HideJail(int playerIndex, bool showJailExiting = true);

    IEnumerator ShowCarousels();

    IEnumerator ReleaseSelectedCard();

    /// <summary>
    /// BeginShoot takes the shooter's index, and EndShoot later reports the target and whether it
    /// avoided the bullet.
    /// </summary>
    IEnumerator BeginShoot(int index);
    
    IEnumerator PlayAnimation(int targetPlayerId, PlayerAnimation playerAnimation);

    IEnumerator EndShoot(int targetPlayer, bool targetPlayerAvoidBullet);

    /// <summary>
    /// isAnimationHit defaults to false and lets the caller choose the hit animation.
    /// </summary>
    IEnumerator ChangeLife(int targetPlayer, int lifeAmount, bool isAnimationHit = false);

    IEnumerator KillPlayer(int targetPlayerId);

    IEnumerator ShowGameOver(GameOverType gameOverType);

    bool IsLargeCarouselVisible();

    IEnumerator DynamiteExplosion();

    void HideActiveSlot();

    IEnumerator EmptyBoardReconnection(bool showMessage);

    PlayerUI GetPlayerUI(int targetPlayerId);

    CardUI GetPlayerCardUI(Card card);
}
