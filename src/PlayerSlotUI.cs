/*
 * Drives one player slot row in a lobby list. Its look depends on PlayerType (human, online or a
 * robot level), an optional online player and an optional character. The Set methods fill these
 * fields, then either Refresh a visible slot or Show a hidden one. Show grows the row's
 * LayoutElement and Hide shrinks it, and both move Visibility through Showing or Hiding. Refresh
 * rebuilds icons, buttons and texts and recolours the cartouche by the slot's position among the
 * visible slots; Init finds the parent panel and scroll rect on first use, and localisation
 * changes trigger a Refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Data;
using Assets.Code.Manager;
using RentaBex.WelviNor.Plugin.Utils;
using DG.Tweening;
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerSlotUI : SerializedMonoBehaviour
{
	[Serializable]
	public class UI
	{
		public PlayerSlotsGamePanel _playerSlotsGamePanel;
		public ScrollRect _parentScrollRect;
		public RectTransform RectTransform;
		public Image Cartouche;
        public Image AvatarIcon;
        public Image PlayerPortraitIcon;
		public RectTransform PlayerCharacterButton;
		public TMP_InputField PlayerNameInputField;
		public Image PlayerNameFrame;
		public TMP_SelectionCaret PlayerNameInputFieldCaret;
		public TextMeshProUGUI InformationBottomText;
		public Image PlayerTypeIcon;
		public LayoutElement LayoutElement;
		public ButtonExtended EditPlayerNameButton;
		public ButtonExtended DetailButton;
		public ButtonExtended DeleteButton;
		public Image AcceptIcon;
		public Image DeclineIcon;
	}
	
	public UI ui;

    public Assets.Code.Domain.Player.PlayerType PlayerType = Assets.Code.Domain.Player.PlayerType.Human;

    public UnityEngine.Color DefaultSlotColor;

    public com.zenmerix.Player OnlinePlayer;

    public Assets.Code.Data.DataCharacter DataCharacter;
	
	public bool IsMainPlayer;

    /// <summary>
    /// For online slots this hides the delete button, so a slot can only be removed before the game
    /// is created.
    /// </summary>
    public bool IsGameCreated = false;

	/// <summary>
	/// Gates Show, Hide and Refresh; Refresh does nothing unless the slot is Showing or Visible.
	/// </summary>
	public Visibility Visibility;

    private void Reset()
    {
		ui.RectTransform = transform as RectTransform;
    }

    private void Start()
    {
        ui.PlayerNameInputFieldCaret = transform.GetComponentInChildren<TMP_SelectionCaret>(true);
        // Stops the caret from receiving raycasts, so clicks reach what lies under it.
        if(ui.PlayerNameInputFieldCaret != null)
			ui.PlayerNameInputFieldCaret.raycastTarget = false;

        // Removed again in OnDestroy, so the static event stops calling this slot once it is
        // destroyed.
        LocalizationManager.OnLocalizeEvent += LocalizationManager_OnLocalizeEvent;
    }

	private void OnDestroy()
	{
		LocalizationManager.OnLocalizeEvent -= LocalizationManager_OnLocalizeEvent;
	}

	private void LocalizationManager_OnLocalizeEvent()
	{
		Refresh();
	}

	private void Init()
	{
		// Searches inactive parents too; First throws when no PlayerSlotsGamePanel or ScrollRect
		// is found above the slot.
		if(ui._parentScrollRect == null) {
			ui._playerSlotsGamePanel = transform.GetComponentsInParent<PlayerSlotsGamePanel>(true).First();
			ui._parentScrollRect = transform.GetComponentsInParent<ScrollRect>(true).First();
		}
	}
	
	public void Refresh(bool immediate = false)
	{
		if(!IsVisible())
			return;
		
		Init();
		
		// Turns off every optional element first, so each type branch below only switches on what
		// it needs.
		ui.PlayerTypeIcon?.gameObject.SetActive(false);
		ui.DetailButton?.gameObject.SetActive(false);
		ui.DeleteButton?.gameObject.SetActive(false);
		ui.PlayerPortraitIcon?.gameObject.SetActive(false);
		ui.AvatarIcon.gameObject.SetActive(false);
		ui.InformationBottomText?.gameObject.SetActive(false);
		ui.EditPlayerNameButton?.gameObject.SetActive(false);
        // The character button is offered only in offline games.
        ui.PlayerCharacterButton.gameObject.SetActive(!ui._playerSlotsGamePanel.IsOnline);
		ui.PlayerNameInputField.gameObject.SetActive(true); // In case it has been previously hidden
		
		// Human slot: shows the avatar, character text and delete button, and allows name editing
		// only offline.
		if(PlayerType == Assets.Code.Domain.Player.PlayerType.Human)
		{
			if(ui.PlayerPortraitIcon != null) {
				ui.PlayerPortraitIcon.sprite = null;
				ui.PlayerPortraitIcon.color = Color.white;
			}
			
			ui.AvatarIcon.gameObject.SetActive(true);
			ui.InformationBottomText?.gameObject.SetActive(true);
			ui.DeleteButton?.gameObject.SetActive(true);
			ui.EditPlayerNameButton?.gameObject.SetActive(!ui._playerSlotsGamePanel.IsOnline);
		}
        else if(PlayerType == Assets.Code.Domain.Player.PlayerType.Online)
		{
            // Online - no player
            if(OnlinePlayer == null)
			{
				ui.PlayerNameInputField.text = ScriptLocalization.Script.ONLINE_EMPTY_SLOT;
				ui.PlayerNameInputField.interactable = false;

                ui.PlayerPortraitIcon.sprite = LobbyResourceManager.Instance.AvatarEmptySlot;
                ui.PlayerPortraitIcon.gameObject.SetActive(true);
				ui.AcceptIcon.gameObject.SetActive(false);
                ui.DeclineIcon.gameObject.SetActive(false);
            }
			
			// An online slot can be removed only while IsGameCreated is false.
			ui.DeleteButton.gameObject.SetActive(!IsGameCreated);
		}
        else
		{
			// Robot, Enhanced robot, Expert robot, Reborn (no player name)
			ui.AvatarIcon.gameObject.SetActive(true);
			ui.PlayerNameInputField.interactable = false;
			ui.InformationBottomText.gameObject.SetActive(true);
            ui.PlayerTypeIcon.gameObject.SetActive(true);
			ui.DeleteButton.gameObject.SetActive(true);
			
			ui.PlayerNameInputField.gameObject.SetActive(false);
			
			// The robot icon is looked up by the current PlayerType.
			ui.PlayerTypeIcon.sprite = LobbyResourceManager.Instance.PlayerTypeSprites[PlayerType];
		}

		// Runs after the type branch, so an online player's portrait and name replace whatever
		// that branch set.
		if(ui._playerSlotsGamePanel.IsOnline && OnlinePlayer != null)
		{
            AvatarPortraitLoader.LoadPlayerAvatar(OnlinePlayer, ui.PlayerPortraitIcon);
			ui.PlayerPortraitIcon.gameObject.SetActive(true);
		
			ui.PlayerNameInputField.text = OnlinePlayer.name;
			ui.PlayerNameInputField.interactable = false;
        }
		
		// Character
		if(DataCharacter == null)
		{
			// With no character chosen, the slot shows the random icon and the RANDOM label.
			ui.AvatarIcon.sprite = LobbyResourceManager.Instance.RandomCharacterIcon;
			if(ui.InformationBottomText != null)
				ui.InformationBottomText.text = ScriptLocalization.Script.RANDOM;
		}
		else
		{
			ui.AvatarIcon.sprite = DataCharacter.AvatarIcon;
			if(ui.InformationBottomText != null)
				ui.InformationBottomText.text = DataCharacter.Name;
        }

		// The main player's cartouche keeps its colour; the other slots alternate by index among
		// visible slots in the scroll content, e.g. indexes 0, 1, 2 get CartoucheColors[0], [1],
		// [0].
		if(!IsMainPlayer)
		{
			// Set the cartouche color
			List<PlayerSlotUI> visiblePlayerSlotUIs = new List<PlayerSlotUI>(ui._parentScrollRect.content.GetComponentsInChildren<PlayerSlotUI>());
			visiblePlayerSlotUIs.RemoveAll(ps => !ps.IsVisible());
			int index = visiblePlayerSlotUIs.IndexOf(this);
			// Show passes immediate, setting the colour at once; other refreshes tween it over 0.2
			// s.
			if(immediate)
				ui.Cartouche.color = LobbyResourceManager.Instance.CartoucheColors[index % 2];
			else
				ui.Cartouche.DOColor(LobbyResourceManager.Instance.CartoucheColors[index % 2], 0.2f);
		}
    }

	public void SetLocalPlayerCreation(Assets.Code.Domain.Player.PlayerType playerType)
	{
		gameObject.SetActive(true);
		PlayerType = playerType;
		OnlinePlayer = null;
        IsGameCreated = false;

		// A slot already shown is only refreshed; otherwise Show animates it in and ends with its
		// own Refresh.
		if(Visibility == Visibility.Visible)
			Refresh();
		else
			Show();
    }

    public void SetOnlineEmptySlotCreation()
    {
        gameObject.SetActive(true);
        PlayerType = Assets.Code.Domain.Player.PlayerType.Online;
        OnlinePlayer = null;
        IsGameCreated = false;

        if(Visibility == Visibility.Visible)
            Refresh();
        else
            Show();
    }

    public void SetOnlineEmptySlotWaiting()
    {
        gameObject.SetActive(true);
        PlayerType = Assets.Code.Domain.Player.PlayerType.Online;
        OnlinePlayer = null;
        // The game already exists, so the empty slot waits for a player and cannot be deleted.
        IsGameCreated = true;

        if(Visibility == Visibility.Visible)
            Refresh();
        else
            Show();
    }

    public void SetOnlineCurrentPlayerInSlot()
    {
        gameObject.SetActive(true);
        PlayerType = Assets.Code.Domain.Player.PlayerType.Online;
        // Unlike the empty-slot setters, this setter and SetOnlinePlayer only call Refresh and
        // never Show.
        OnlinePlayer= PersistenceManager.Persistence.ConnectedPlayer;
        IsGameCreated = true;

        Refresh();
    }

    public void SetOnlinePlayer(global::com.zenmerix.Player player)
    {
        gameObject.SetActive(true);
        PlayerType = Assets.Code.Domain.Player.PlayerType.Online;
        OnlinePlayer = player;
        IsGameCreated = true;

        Refresh();
    }
	
	// Show Hide
	public bool IsVisible()
	{
		return Visibility == Visibility.Showing || Visibility == Visibility.Visible;
	}
	
	public void Show()
	{
		// Only a fully Hidden slot can start showing; calls made while it is Showing or Hiding are
		// ignored.
		if(Visibility != Visibility.Hidden)
			return;
		
		Init();

		Visibility = Visibility.Showing;
		gameObject.SetActive(true);
		// Grows the row from zero to 617 by 124 over 0.5 s, and the slot becomes Visible when the
		// tween completes.
		ui.LayoutElement.preferredHeight = 0;
		ui.LayoutElement
			.DOPreferredSize(new Vector2(617, 124), 0.5f)
			.OnComplete(() => Visibility = Visibility.Visible);
		
		// Scrolls the list to its bottom, normalized position 0, over the same 0.5 s.
		ui._parentScrollRect.DOVerticalNormalizedPos(0, 0.5f);

		// Random character defined when created
		DataCharacter = null;
		
		Refresh(true);
	}

	public void Hide()
	{
		// Only a fully Visible slot can hide, so a slot still Showing ignores Hide.
		if(Visibility != Visibility.Visible)
			return;

		Init();

		Visibility = Visibility.Hiding;

		// The panel refreshes twice: now, while this slot is Hiding and no longer counts as
		// visible, and again after it is Hidden and deactivated.
		ui._playerSlotsGamePanel.RefreshPlayerSlots();
		ui._playerSlotsGamePanel.RefreshButtonsState();

		ui.LayoutElement
			.DOPreferredSize(Vector2.zero, 0.5f)
			.OnComplete(() =>
			{
				Visibility = Visibility.Hidden;
				Deactivate();
				
				ui._playerSlotsGamePanel.RefreshPlayerSlots();
				ui._playerSlotsGamePanel.RefreshButtonsState();
			});
	}

	/// <summary>
	/// Resets the slot at once, with no animation, clearing the character and online player.
	/// </summary>
	public void Deactivate()
	{
		gameObject.SetActive(false);
        DataCharacter = null;
		OnlinePlayer = null;
		Visibility = Visibility.Hidden;
	}
	
	public void ChangePlayerType()
	{
		// Cycles Human, Robot, RobotEnhanced, RobotExpert, then back to Human; any other type,
		// such as Online, stays unchanged but is still refreshed.
		if(PlayerType == Assets.Code.Domain.Player.PlayerType.Human)
			PlayerType = Assets.Code.Domain.Player.PlayerType.Robot;
		else if(PlayerType == Assets.Code.Domain.Player.PlayerType.Robot)
			PlayerType = Assets.Code.Domain.Player.PlayerType.RobotEnhanced;
		else if(PlayerType == Assets.Code.Domain.Player.PlayerType.RobotEnhanced)
			PlayerType = Assets.Code.Domain.Player.PlayerType.RobotExpert;
		else if(PlayerType == Assets.Code.Domain.Player.PlayerType.RobotExpert)
			PlayerType = Assets.Code.Domain.Player.PlayerType.Human;

		Refresh();
	}

	public void ChangeCharacter()
	{
		StartCoroutine(ShowCharacterSelectionPopup());
	}

	public void EditPlayerName()
	{
		// Unlocks the name field and fades its frame to half alpha; ValidatePlayerName undoes this
		// once its own fade ends.
		ui.PlayerNameInputField.interactable = true;
		ui.EditPlayerNameButton.interactable = false;
		ui.PlayerNameInputField.Select();
		ui.PlayerNameFrame.enabled = true;
		ui.PlayerNameFrame.DOFade(.5f, .1f);
	}

	public void ValidatePlayerName()
	{
		ui.PlayerNameFrame
			.DOFade(0, .1f)
			.OnComplete(() =>
			 {
			 	ui.PlayerNameFrame.enabled = false;
			 	ui.PlayerNameInputField.interactable = false;
			 	ui.EditPlayerNameButton.interactable = true;
        	});
	}

	private IEnumerator ShowCharacterSelectionPopup()
	{
		Init();
		
		// Gathers characters held by the visible cached slots and the local player slot, then
		// removes one occurrence of this slot's own character so it stays selectable.
		List<DataCharacter> alreadySelectedCharacters = ui._playerSlotsGamePanel.uiPanel.PlayerSlotUICache.FindAll(ps => ps.IsVisible()).ConvertAll(ps => ps.DataCharacter);
		alreadySelectedCharacters.Add(ui._playerSlotsGamePanel.uiPanel.LocalPlayerSlotUI.DataCharacter);
		alreadySelectedCharacters.Remove(DataCharacter);
		IEnumerator<YieldUserInteraction> popupResult = SaloonView.Instance.ui.CharacterSelectionPopup.Show(DataCharacter, alreadySelectedCharacters);
		yield return popupResult;

		// The choice applies only on Resume; the chosen character is the popup item whose toggle
		// is on.
		if(popupResult.Current.Return == YieldUserInteraction.UserInteractionType.Resume)
		{
			CharacterItemUI selectedCharacter = SaloonView.Instance.ui.CharacterSelectionPopup.ui.CharacterItems.Find(ci => ci.ui.Toggle.isOn);
			DataCharacter = selectedCharacter.DataCharacter;
			
			Refresh();
		}
	}
}
