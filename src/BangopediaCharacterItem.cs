using System;
using System.Collections.Generic;
using Assets.Code.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BangopediaCharacterItem : MonoBehaviour
{
    public BangopediaCharacterItem.UI ui;
    public void Init(DataCharacter dataCharacter)
    {
        ui.CharacterName.text = dataCharacter.Name;
        ui.CharacterAbility.text = dataCharacter.AbilityLong;
        ui.AvatarIcon.sprite = dataCharacter.AvatarIcon;
        ui.LifePoints.ForEach(lp => lp.gameObject.SetActive(false));
        for (int i = 0; i < dataCharacter.Life; i++)
        {
            ui.LifePoints[i].gameObject.SetActive(true);
        }
    }

    [Serializable]
    public class UI
    {
        public TextMeshProUGUI CharacterName;
        public TextMeshProUGUI CharacterAbility;
        public Image AvatarIcon;
        public List<Image> LifePoints;
    }
}
