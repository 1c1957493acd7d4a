/*
 * Shows one character's avatar, name and ability in a list row and tints the row background from
 * LobbyResourceManager's cartouche colours. Init stores the data and refreshes at once, while
 * later calls to Refresh can fade the tint over 0.1 seconds instead.
 */
using System;
using Assets.Code.Data;
using Assets.Code.Manager;
using DG.Tweening;
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CharacterItemUI : MonoBehaviour
{
    public DataCharacter DataCharacter;
    public UI ui;

    [Serializable]
    public class UI
    {
        public Image CharacterIcon;
        public TextMeshProUGUI CharacterName;
        public TextMeshProUGUI CharacterAbility;
        public Image Selection;
        public Toggle Toggle;
        public Image Item;
        public Image DisableMask;
    }

    public void Init(DataCharacter dataCharacter)
    {
        DataCharacter = dataCharacter;
        Refresh(true);
    }

    public void Refresh(bool immediate = false)
    {
        if (DataCharacter != null)
        {
            ui.CharacterIcon.sprite = DataCharacter.AvatarIcon;
            ui.CharacterName.text = DataCharacter.Name;
            ui.CharacterAbility.text = DataCharacter.Ability;
        }

        // Rows alternate colours by sibling position: index 0 and 2 use colour 0, and index 1 and
        // 3 use colour 1.
        var index = transform.GetSiblingIndex();
        if (immediate)
        {
            ui.Item.color = LobbyResourceManager.Instance.CartoucheColors[index % 2];
        }
        else
        {
            ui.Item.DOColor(LobbyResourceManager.Instance.CartoucheColors[index % 2], 0.1f);
        }
    }
}
