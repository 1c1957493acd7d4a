/*
 * Slot-machine ability coroutine, given the active card and the value ranges counted as success.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Model;
using Assets.Code.Model.Cards;

public interface IWhenSlotMachine
{
    IEnumerator ApplyAbility(Player player, Card activeCard, List<CardValueRange> valuesSuccess);
}
