using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Manager;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardActions;
using Assets.Code.Model.Cards.CardBehaviours;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;

/// <summary>
/// Card definition asset. Display text is looked up from KeyName, and played actions come from
/// Behaviours.
/// </summary>
[Serializable]    // Permet l'affichage des parametres dans l'inspector
[CreateAssetMenu]

public class DataCard : Sirenix.OdinInspector.SerializedScriptableObject
{
    /// <summary> Int constant to handle the cards generation. Do not modify. </summary>
    public int BaseID;
    [Title("", null, Sirenix.OdinInspector.TitleAlignments.Left, true)]
    public string KeyName;
    #region CardStyle
    [EnumToggleButtons]
    public TypeCard TypeCard = TypeCard.Pending;
    /// <summary> Value and Symbole of card </summary>
    [Title("Value", null, Sirenix.OdinInspector.TitleAlignments.Left, true)]
    [HideReferenceObjectPicker]
    public List<CardValueRange> CardValueRange;
    /// <summary>
    /// ShowIf and ValueDropdown refer to private methods by name as strings, so renaming
    /// HasSymbole, IsPlayable or IsReservable silently breaks these inspector conditions.
    /// </summary>
    [EnumToggleButtons]
    [ShowIf("HasSymbole")]
    public SymboleCard SymboleCard;
    /// <summary> Quantity of this card in the initial deck </summary>
    public int Quantity = 1;
    /// <summary>  Icons can change according to the context </summary>
    public List<Sprite> Icons;
    /// <summary> Illustration on the card </summary>
    [DrawWithUnity]
    public Sprite Illustration;
    #endregion CardStyle


    /// <summary>
    /// Editing Behaviours in the inspector calls OnValidate, which renumbers every action's
    /// IndexAction.
    /// </summary>
    [ShowInInspector, OnValueChanged("OnValidate", false), OdinSerialize]
    [HideReferenceObjectPicker]
    public List<CardBehaviour> Behaviours;

    #region Getter
    [ShowInInspector, PropertyOrder(-4)]
    public string Name
    {
        get
        {
            // If the lookup for "Cards/" + KeyName + "_NAME" is null or empty, the name falls back
            // to the asset name.
            string nameText = I2.Loc.ScriptLocalization.Get("Cards/" + KeyName + "_NAME");
            if (string.IsNullOrEmpty(nameText))
                nameText = this.name;
            return nameText;
        }
    }
    /// <summary>
    /// Drops everything from '&lt;' through the next '&gt;', so "&lt;b&gt;Bang&lt;/b&gt;" becomes
    /// "Bang". Text after an unclosed '&lt;' is dropped too.
    /// </summary>
    public string NameWithoutMarkup
    {
        get
        {
            string result = string.Empty;
            bool bMarkup = false;
            for (int i = 0; i < this.Name.Length; i++)
            {
                if (!bMarkup && this.Name[i] == '<')
                {    // Deb markup
                    bMarkup = true;
                }
                else if (bMarkup && this.Name[i] == '>')
                {    // Fin markup
                    bMarkup = false;
                }
                else if (!bMarkup)
                {
                    result = result + this.Name[i];
                }
            }
            return result;
        }
    }
    [PropertyOrder(-3), ShowInInspector, MultiLineProperty(3)]
    public string DescriptionShort
    {
        get
        {
            // Unlike Name, there is no fallback. The lookup result is returned as is, so it may be
            // empty.
            return I2.Loc.ScriptLocalization.Get("Cards/" + KeyName + "_SHORT_DESCRIPTION");
        }
    }
    [PropertyOrder(-2), ShowInInspector, MultiLineProperty(3)]
    public string DescriptionLong
    {
        get
        {
            return I2.Loc.ScriptLocalization.Get("Cards/" + KeyName + "_LONG_DESCRIPTION");
        }
    }
    [PropertyOrder(-1), ShowInInspector, MultiLineProperty(3)]
    public string Instruction
    {
        get
        {
            return I2.Loc.ScriptLocalization.Get("Cards/" + KeyName + "_INSTRUCTION");
        }
    }

    public string CardStyle
    {
        get
        {
            // Immediate, and any type not listed below, gives "brown_card".
            string result = "brown_card";
            switch (TypeCard)
            {
                case TypeCard.Immediate:
                    result = "brown_card";
                    break;
                case TypeCard.Permanent:
                    result = "blue_card";
                    break;
                case TypeCard.Pending:
                    result = "green_card";
                    break;
            }

            return result;
        }
    }

    #endregion Getter

    #region Tool

    private bool IsReservable()
    {
        return this.TypeCard != TypeCard.Immediate;
    }

    private bool IsPlayable()
    {
        return this.Is<PutCardOnPlayer>() || this.Is<PutCardOnTable>();
    }

    private bool HasSymbole()
    {
        return this.TypeCard == TypeCard.Pending || this.TypeCard == TypeCard.Permanent;
    }

    private List<CardAction> GetCardActions(bool inner)
    {
        var result = new List<CardAction>();

        // Only behaviours implementing IBehaviourCardActions contribute. The order of Behaviours,
        // then of each one's Actions, sets the flattened order.
        var behaviourCardActions = (from c in this.Behaviours
                                    where c is IBehaviourCardActions
                                    let b = c as IBehaviourCardActions
                                    select b);

        foreach (var behaviourCardAction in behaviourCardActions)
        {
            foreach (var cardAction in behaviourCardAction.Actions)
            {
                result.AddRange(cardAction.GetCardActions(inner));
            }
        }

        return result;
    }

    /// <summary>
    /// Numbers actions 0, 1, 2… over the list that includes inner actions. With three actions the
    /// indexes are 0, 1 and 2. GetCardAction looks actions up by these numbers.
    /// </summary>
    protected void OnValidate()
    {
        var actions = this.GetCardActions(true);

        var index = 0;
        actions.ForEach(ca => ca.IndexAction = index++);
    }

    /// <summary>
    /// E.g. : dynamite explodes
    /// </summary> 
    public CardAction GetCardAction(int cardActionIndex)
    {
        // Returns null when no action carries that index.
        return this.GetCardActions(true).Find(ca => ca.IndexAction == cardActionIndex);
    }

    public List<CardAction> GetCardActionsWithoutInnerAfterCardIndex(int cardActionIndex)
    {
        // Indexes come from the list with inner actions, but this searches the list without them,
        // so the result can skip numbers. Index 2 returns only actions numbered 3 or more.
        return this.GetCardActions(false).FindAll(ca => ca.IndexAction > cardActionIndex);
    }

    public bool Is<T>() where T : CardBehaviour
    {
        return this.GetBehaviourOfType<T>() != null;
    }

    public T GetBehaviourOfType<T>() where T : class
    {
        // Returns the first matching behaviour, or null if there is none.
        return this.Behaviours.Find(b => b is T) as T;
    }

    public T GetCardActionOfType<T>() where T : CardAction
    {
        // Takes the last matching action, whereas GetBehaviourOfType takes the first.
        return this.GetCardActions(false).FindLast(ca => ca is T) as T;
    }

	#endregion Tool

	#region AI
	/// <summary>
	/// Knowing the natural value of a card, the maximum coefficient will have a spiky result card
	/// </summary>
    [FoldoutGroup("Artificial intelligence")]
	public float AINaturalValue = 1;
    /// <summary>
    /// Coeafficient card multiply with baseCoef to determine an AI coef,
    /// want to push this card in any case put the coeff at 0
    /// </summary>
    [ShowIf("IsPlayable")]
    [FoldoutGroup("Artificial intelligence")]
    public float AICoeff = 1;
    /// <summary>
    /// How far out the Card push the ProgressionAI
    /// </summary>
    [ShowIf("IsPlayable")]
    [FoldoutGroup("Artificial intelligence")]
    public int AIProgressionValue = 1;
	/// <summary>
	/// How long does the AI like to pick a card that it holds like the corresponding card
	/// </summary>
	[ShowIf("IsReservable")]
    [FoldoutGroup("Artificial intelligence")]
    public float DuplicateCoeff = 0.1f;
    /// <summary>
    /// For every zone of tactic the card is worth or not to be discarded in these zones, 1 mean normal worth, 0 mean totally unworthy, Recommanded maxiumum is 10
    /// </summary>
    [ShowIf("IsReservable")]
    [FoldoutGroup("Artificial intelligence")]
    [HideReferenceObjectPicker]
    public List<CardTacticZone> AIDiscardCoeff;
    /// <summary>
    /// Specific Condition and Behaviour of AI
    /// </summary>
    [FoldoutGroup("Artificial intelligence")]
    public ICardAIBehaviour AIBehaviour;
	#endregion AI
}
