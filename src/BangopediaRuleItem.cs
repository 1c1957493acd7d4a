using System;
using Assets.Code.Manager;
using I2.Loc;
using TMPro;
using UnityEngine;

public class BangopediaRuleItem : MonoBehaviour
{
    public BangopediaRuleItem.UI ui;

    public void Init(string ruleName)
    {
        ui.RuleTitle.text = ScriptLocalization.Get("Rules/RULES_" + ruleName.ToUpper() + "_TITLE");
        ui.RuleDescription.text = ScriptLocalization.Get("Rules/RULES_" + ruleName.ToUpper() + "_DESCRIPTION");
    }

    [Serializable]
    public class UI
    {
        public TextMeshProUGUI RuleTitle;
        public TextMeshProUGUI RuleDescription;
    }
}
