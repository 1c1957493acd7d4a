/*
 * Fills one card entry from a DataCard: its name (coloured by the card's type), long description
 * and icons.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Manager;
using Assets.Code.Model.Cards;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BangopediaCardItem : MonoBehaviour
{
    public BangopediaCardItem.UI ui;
    public void Init(DataCard dataCard)
    {
        ui.CardName.text = dataCard.Name;
        ui.CardDescription.text = dataCard.DescriptionLong;
        ui.CardName.color = ResourceManager.Instance.CardColorType[dataCard.TypeCard];
        // Every icon slot is hidden first because entries get reused for other cards, so with 3
        // slots and a 1-icon card, slots 1 and 2 end up hidden.
        ui.Icons.ForEach(icon => icon.gameObject.SetActive(false));
        for (var i = 0; i < dataCard.Icons.Count; i++)
        {
            ui.Icons[i].sprite = dataCard.Icons[i];
            ui.Icons[i].gameObject.SetActive(true);
        }
    }

    [Serializable]
    public class UI
    {
        public TextMeshProUGUI CardName;
        public TextMeshProUGUI CardDescription;
        public List<Image> Icons;
    }
}
