/*
 * When attacked, this character draws one card from the slot zone in a slot machine display, and
 * the draw succeeds only if the card's Value is Heart. The coroutine yields that boolean as its
 * last value, so the caller reads the outcome from Current after the run ends.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;
using I2.Loc;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

namespace Assets.Code.Model.Characters
{
    public class Jourdonnais : CharacterBehaviour, IWhenAttacked, ISlotMachine
    {
        [OdinSerialize] private DataCard _cardAttack;
        [OdinSerialize] private Sprite _slotMachineIcon;
        
        public DataCard CardAttack
        {
            get { return _cardAttack; }
            set { _cardAttack = value; }
        }

        public Sprite SlotMachineIcon
        {
            get { return _slotMachineIcon; }
            set { _slotMachineIcon = value; }
        }

        [ShowInInspector, MultiLineProperty(3), PropertyOrder(-2)]
        public string SlotMachineInstruction
        {
            // The text is looked up by key on each read and shown in the Odin inspector.
            get { return ScriptLocalization.Get("Characters/JOURDONNAIS_ABILITY_INSTRUCTION"); }
        }

        public IEnumerator ApplyAbility(Player player)
        {
            LogAbility<IWhenAttacked>(player);
            
            yield return ShowAbilityEffect(player);
            
            // No active card is passed here, unlike LuckyDuke, which passes the card that
            // triggered the draw.
            yield return GameplayLogic.ShowSlotMachine(null, player);

            Card card = GameplayLogic.GetNextRandomCard(CardZone.Slot);

            GameplayLogic.CreateEventDrawCardSlotMachine(player.Index);
            bool isSuccess = card.Value == CardValue.Heart;
            yield return GameplayLogic.ShowCardSlotMachine(card, isSuccess);

            yield return GameplayLogic.HideSlotMachine(false);
            
            yield return isSuccess;
        }
    }
}
