/*
 * Coroutine wait that stays suspended until Return is set to anything but None; callers then read
 * the selected cards and player.
 */
using UnityEngine;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using System.Collections.Generic;

public class YieldUserInteraction : CustomYieldInstruction
{
	public enum UserInteractionType
	{
		None,
		Resume,
		Cancel
	}

	// Output
	public UserInteractionType Return = UserInteractionType.None;
	public List<Card> SelectedCards = new List<Card>();
	public Player SelectedPlayer = null;

	public override bool keepWaiting => Return == UserInteractionType.None;
}
