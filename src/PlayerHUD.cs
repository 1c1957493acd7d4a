/*
 * Draws one player's HUD: name, character, role icon, card count, range, life icons and online
 * status. Refresh(player, guess) stores the player and role guess, and the parameterless Refresh
 * redraws from them; a language change also triggers a redraw. TogglePlayerRole lets the local
 * player cycle a guessed role for another player. It reports the guess to the gameplay logic and
 * then redraws.
 */
using Assets.Code.Model;
using Assets.Code.Model.UI;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using System;
using Assets.Code.Domain.Player;
using Assets.Code.Manager;

public class PlayerHUD : MonoBehaviour
{
    [System.Serializable]
    public class UI
    {
        public PlayerUI PlayerUI;
        public TextMeshProUGUI CountCardsText;
        public TextMeshProUGUI PlayerNameText;
        public TextMeshProUGUI PlayerRoleText;
        public TextMeshProUGUI RangeText;
        public List<Image> LifeSprites;
        public Image PlayerRoleIcon;
        public Image PlayerRoleQuestionMark;
        public Image OnlineStatus;
        public Image OfflineStatus;
        public PlaceUIElementAtWorldPosition PlaceUIElementAtWorldPosition;
    }

    public UI ui;

    private Player _player;
    /// <summary>
    /// The role shown when the real role is not public. For the local player it is always the
    /// player's own role.
    /// </summary>
    PlayerRole _guessedPlayerRole;

    private void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so a destroyed HUD receives no further
        // localisation events.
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

    public void Init(Transform uiAnchor)
    {
        gameObject.SetActive(true);
        
        // The placement helper is optional. When present, it is pointed at the player's anchor and
        // snapped there once.
        if(ui.PlaceUIElementAtWorldPosition != null)
        {
            ui.PlaceUIElementAtWorldPosition.WorldElement = uiAnchor;
            ui.PlaceUIElementAtWorldPosition.SetPositionOnAnchor();
        }
    }

    public void Refresh(Player player, PlayerRole guessedPlayerRole = PlayerRole.Unknown)
    {
        _player = player;
        if (_player.IsLocalPlayer)
        {
            _guessedPlayerRole = _player.Role;
        }
        else
        {
            _guessedPlayerRole = guessedPlayerRole;
        }
        Refresh();
    }

    public void Refresh()
    {
        // Until a player has been given, the parameterless Refresh does nothing, so early
        // localisation events are harmless.
        if (_player == null)
        {
            return;
        }
        if (ui.PlayerRoleText != null)
        {
            ui.PlayerRoleText.text = _player.DataCharacter.Name;
        }
        ui.PlayerNameText.text = _player.Name;
        if (_player.IsRolePublic())
        {
            ui.PlayerRoleIcon.sprite = ResourceManager.Instance.PlayerRoleSprite[_player.Role];
            ui.PlayerRoleQuestionMark?.gameObject.SetActive(false);
        }
        else
        {
            // PlayerRoleSprite needs an entry for Unknown too, since that is the default guess.
            // The question mark appears only beside a real guess.
            ui.PlayerRoleIcon.sprite = ResourceManager.Instance.PlayerRoleSprite[_guessedPlayerRole];
            ui.PlayerRoleQuestionMark?.gameObject.SetActive(_guessedPlayerRole != PlayerRole.Unknown);
        }
        if (ui.CountCardsText != null)
        {
            ui.CountCardsText.text = $"x {_player.CountCardsInHand}";
        }

        if (ui.RangeText != null)
        {
            // Shown range is RangeAttack plus Scope; for example, 1 and 2 display "3".
            ui.RangeText.text = (_player.RangeAttack + _player.Scope).ToString();
        }

        ui.LifeSprites.ForEach(ls => { ls.gameObject.SetActive(false); });

        // Shows one icon per point of MaxLife, so LifeSprites must have at least MaxLife entries.
        // The first Life icons are full and the rest are lost. For example, MaxLife 4 and Life 2
        // give full icons at 0 and 1 and lost icons at 2 and 3.
        for (int i = 0; i < _player.MaxLife; i++)
        {
            ui.LifeSprites[i].gameObject.SetActive(true);
            if (i <= _player.Life - 1)
            {
                ui.LifeSprites[i].sprite = ResourceManager.Instance.LifeSprite;
            } else
            {
                ui.LifeSprites[i].sprite = ResourceManager.Instance.LifeLostSprite;
            }
        }

        if(_player.PlayerType == PlayerType.Human)
        {
            ui.OnlineStatus.gameObject.SetActive(_player.IsOnline);
            ui.OfflineStatus.gameObject.SetActive(!_player.IsOnline);
        }
        else
        {
            // Non-human players show neither status icon. Both icons are optional here, unlike in
            // the human branch.
            ui.OnlineStatus?.gameObject.SetActive(false);
            ui.OfflineStatus?.gameObject.SetActive(false);
        }
        

        if (_player.PlayerType == PlayerType.Human && !_player.IsOnline && _player.IsCurrentPlayer)
        {
            
            // Refresh runs often, so the tween check keeps the pulse from being stacked again
            // while a loop is already running.
            if (!DOTween.IsTweening(ui.OfflineStatus.transform))
            {
                ui.OfflineStatus.transform.DOScale(2, 0.75f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutCubic);
            }
        } else if(ui.OfflineStatus != null)
        {
            // Any other case stops the pulse and restores normal scale.
            ui.OfflineStatus.transform.DOKill();
            ui.OfflineStatus.transform.localScale = Vector3.one;
        }
    }

    public void TogglePlayerRole()
    {
        if (_player.IsRolePublic())
        {
            return;
        }
        // Candidate guesses are the distinct roles of players whose role is hidden, excluding the
        // local player, sorted, with Unknown last.
        var listPlayers = GameplayManager.GameplayLogic.GetPlayers();
        listPlayers.RemoveAll(p => p.IsRolePublic());
        listPlayers.RemoveAll(p => p.Index == GameplayManager.GameplayLogic.LocalPlayer.Index);
        List<PlayerRole> roles = listPlayers.ConvertAll(p => p.Role).Distinct();
        roles.Sort((r1, r2) => r1.CompareTo(r2));
        roles.Add(PlayerRole.Unknown);
        int i = roles.IndexOf(_guessedPlayerRole);
        // Advances cyclically. With [A, B, Unknown] and the current guess Unknown at index 2,
        // (2+1)%3 = 0 gives A. A guess missing from the list yields IndexOf -1, which moves to
        // index 0.
        i = (i + 1) % roles.Count;
        _guessedPlayerRole = roles[i];

        GameplayManager.GameplayLogic.ChangePlayerRoleGuessed(GameplayManager.GameplayLogic.LocalPlayer.Index, _player.Index, _guessedPlayerRole);

        // Redraws with the new guess and then pulses the role icon to 1.2 and back over 0.2 s.
        Refresh(_player, roles[i]);
        Sequence s = DOTween.Sequence();
        s.Append(ui.PlayerRoleIcon.transform.DOScale(1.2f, 0.1f));
        s.Append(ui.PlayerRoleIcon.transform.DOScale(1, 0.1f));
    }


}
