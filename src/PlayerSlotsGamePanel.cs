/*
 * Base panel for the lobby's player slot list, holding the local player slot, the cached slot rows
 * and the online flag; both refresh methods do nothing here and are meant for subclasses to
 * override.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Manager;
using DG.Tweening;
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerSlotsGamePanel : PanelOutGame
{
	[Serializable]
	public class UIPlayerSlotsGamePanel
	{
		[Title("Players slots")]
		public PlayerSlotUI LocalPlayerSlotUI;

		public List<PlayerSlotUI> PlayerSlotUICache;
	}

	public UIPlayerSlotsGamePanel uiPanel;

    public bool IsOnline;
	
	public virtual void RefreshButtonsState()
	{
	}

	public virtual void RefreshPlayerSlots()
	{
	}
}
