/*
 * A popup shown at turn changes. ShowFirstTurn presents the current player's role icon, the
 * localized goal text for that role and a count for each role in play, with only the start-turn
 * button visible. The general Show hides the role section and picks which buttons appear from the
 * message type. It also points uiStandard.ValidateButton at the matching button, then fills the
 * text with either the played card's name and instruction or the supplied message.
 */
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.View;
using I2.Loc;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TurnPopup : Popup {
  public class UI {
    public TextMeshProUGUI PlayerNameText;
    public Image AvatarIcon;
    public TextMeshProUGUI TurnText;
    [TitleAttribute("Buttons")]
    public ButtonExtended OKButtonStartTurn;
    public ButtonExtended OKButton;
    public ButtonExtended YesButton;
    public ButtonExtended NoButton;

    [TitleAttribute("Roles")]
    public Image PlayerRoleIcon;
    public Transform OtherRoles;
    /// <summary>
    /// Each role returned by GetCountPlayerRoles needs an entry here, because the dictionary lookup
    /// throws for a missing key.
    /// </summary>
    public Dictionary<PlayerRole, Tuple<Image, TextMeshProUGUI>> RolesIconsQuantities;
  }

  public UI ui;

  public void ShowFirstTurn(Player currentPlayer) {
    this.Show();
    this.ui.PlayerRoleIcon.gameObject.SetActive(true);
    this.ui.OtherRoles.gameObject.SetActive(true);
    this.ui.PlayerRoleIcon.sprite = ResourceManager.Instance.PlayerRoleSprite[currentPlayer.Role];
    this.ui.PlayerNameText.text = currentPlayer.Name;
    this.ui.AvatarIcon.sprite = currentPlayer.DataCharacter.AvatarIcon;
    this.ui.OKButtonStartTurn.gameObject.SetActive(true);
    this.ui.OKButton.gameObject.SetActive(false);
    this.ui.YesButton.gameObject.SetActive(false);
    this.ui.NoButton.gameObject.SetActive(false);
    this.uiStandard.ValidateButton = this.ui.OKButtonStartTurn;
    // The localization key is Script/ followed by the upper-cased role name and _GOAL.
    this.ui.TurnText.text = ScriptLocalization.Get("Script/" + currentPlayer.Role.ToString().ToUpper() + "_GOAL");
    Dictionary<PlayerRole, int> quantityByRole;

    // Every role entry is hidden first so roles absent from this game's counts stay hidden.
    foreach (var role in this.ui.RolesIconsQuantities.Keys) {
      this.ui.RolesIconsQuantities[role].Item1.gameObject.SetActive(false);
    }

    quantityByRole = GameplayManager.GameplayLogic.GetCountPlayerRoles();
    foreach (var key in quantityByRole.Keys) {
      ui.RolesIconsQuantities[key].Item1.gameObject.SetActive(true);
      // Shows the count with an x prefix, e.g. a count of 3 reads x3.
      ui.RolesIconsQuantities[key].Item2.text = string.Format("x{0}", quantityByRole[key]);
    }
  }

  public void Show(Player currentPlayer, Player opponentPlayer, Card cardPlayed, bool isMainPlayer, string message, MessageType messageType) {
    this.Show();
    this.ui.PlayerRoleIcon.gameObject.SetActive(false);
    this.ui.OtherRoles.gameObject.SetActive(false);
    this.ui.PlayerNameText.text = currentPlayer.Name;
    this.ui.AvatarIcon.sprite = currentPlayer.DataCharacter.AvatarIcon;
    // Question shows Yes and No, Information shows OK and StartOfTurn shows the start-turn OK; any
    // other type, NoButton included, shows none of them.
    this.ui.YesButton.gameObject.SetActive(messageType == MessageType.Question);
    this.ui.NoButton.gameObject.SetActive(messageType == MessageType.Question);
    this.ui.OKButton.gameObject.SetActive(messageType == MessageType.Information);
    this.ui.OKButtonStartTurn.gameObject.SetActive(messageType == MessageType.StartOfTurn);


    if (messageType == MessageType.Information) {
      this.uiStandard.ValidateButton = this.ui.OKButton;
    }
    else if (messageType == MessageType.Question) {
      this.uiStandard.ValidateButton = this.ui.YesButton;
    }
    else {
      this.uiStandard.ValidateButton = this.ui.OKButtonStartTurn;
    }

    // Card text is used only for a card played by another player on a message that is not
    // NoButton; every other case shows the supplied message.
    if (cardPlayed != null && !isMainPlayer && messageType != MessageType.NoButton) {
      this.ui.TurnText.text = cardPlayed.DataCard.Name + Environment.NewLine;
      this.ui.TurnText.text += cardPlayed.DataCard.Instruction;
    }
    else {
      this.ui.TurnText.text = message;
    }
  }
}
