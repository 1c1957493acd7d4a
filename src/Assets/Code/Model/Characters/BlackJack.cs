/*
 * Start-of-turn draw for a character with a slot-machine reveal. It deals two cards, shows the
 * slot machine and takes the next random card from the deck. When that card's value is Heart or
 * Tiles, it deals one extra card. The slot-machine icon is serialized through Odin, and the
 * instruction text is read from localization on each get.
 */
using System.Collections;
using RentaBex.Bang.Logic.Gameplay;
using Assets.Code.Domain.Cards;
using Assets.Code.Manager;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Characters.IBehaviours;
using I2.Loc;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Assets.Code.Model.Characters
{
    public class BlackJack : CharacterBehaviour, IWhenDrawCardOnStart, ISlotMachine
    {
        [OdinSerialize] private Sprite _slotMachineIcon;
        public Sprite SlotMachineIcon
        {
            set { _slotMachineIcon = value; }
            get { return _slotMachineIcon;}
        }

        [ShowInInspector, PropertyOrder(-2), MultiLineProperty(3)]
        public string SlotMachineInstruction
        {
            get { return ScriptLocalization.Get("Characters/BLACK_JACK_ABILITY_INSTRUCTION"); }
        }

        public IEnumerator ApplyAbility(Player player)
        {
            // The state is set to InGame before dealing, and again at the end after the slot
            // machine, just before the board is redrawn.
            GameplayManager.GameplayLogic.State = BangStates.InGame;
            yield return GameViewManager.GameView.ShowCarousels();
            GameplayManager.GameplayLogic.CreateEventDrawCards(player.Index, 2);
            yield return GameplayManager.GameplayLogic.DistributeCards(2);

            yield return ShowAbilityEffect(player);
            yield return GameplayManager.GameplayLogic.ShowSlotMachine(null, player);
            Card cardResult = GameplayManager.GameplayLogic.GetNextRandomCard(CardZone.Deck);
            GameplayManager.GameplayLogic.CreateEventDrawCardSlotMachine(player.Index);
            // Only the revealed card's value decides the bonus, so any value other than Heart or
            // Tiles means no extra draw.
            bool isSuccess = (cardResult.Value == CardValue.Heart || cardResult.Value == CardValue.Tiles);
            yield return GameplayManager.GameplayLogic.ShowCardSlotMachine(cardResult, isSuccess);
            yield return GameplayManager.GameplayLogic.HideSlotMachine(false);

            if (isSuccess)
            {
                GameplayManager.GameplayLogic.CreateEventDrawCards(player.Index, 1);
                yield return GameplayManager.GameplayLogic.DistributeCards(1);
            }

            GameplayManager.GameplayLogic.State = BangStates.InGame;
            GameViewManager.GameView.RefreshBoard();
        }
    }
}
