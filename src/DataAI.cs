using Sirenix.Serialization;
using UnityEngine;

/// <summary>
/// Tunable AI parameters kept in an asset. Serialized asset values override the field initializers,
/// so changing a default here only affects newly created assets. The progression thresholds default
/// to 40, 80 and 100, one for each level reached. ChanceToPlayPendingCard defaults to 0.75. The two
/// BaseCoeffDraw values share the same summary but are separate settings.
/// </summary>
[CreateAssetMenu]
public class DataAI : Sirenix.OdinInspector.SerializedScriptableObject
{
    #region PARAMETRES
    /// <summary>
    /// CurveAI coeff for OFFENSIVE
    /// </summary>
    [Sirenix.OdinInspector.FoldoutGroup("Offensive")]
    [Sirenix.OdinInspector.TableList]
    public System.Collections.Generic.List<BangCurve> OffensiveCurves;

    /// <summary>
    /// CurveAI coeff for SUPPORT
    /// </summary>
    [Sirenix.OdinInspector.FoldoutGroup("Support")]
    [Sirenix.OdinInspector.TableList]
    public System.Collections.Generic.List<BangCurve> SupportCurves;

    /// <summary>
    /// CurveAI coeff for DEFENSIVE
    /// </summary>
    [Sirenix.OdinInspector.FoldoutGroup("Defensive")]
    [Sirenix.OdinInspector.TableList]
    public System.Collections.Generic.List<BangCurve> DefensiveCurves;

    /// <summary>
    /// CurveAI used to determinate where target roles
    /// </summary>
    public AnimationCurve OmniscienceCurve;

    /// <summary>
    /// CurveAI used to determine if we attack
    /// </summary>
    [Sirenix.OdinInspector.Title("Attack", null, Sirenix.OdinInspector.TitleAlignments.Left, true)]
    public AnimationCurve DefenseCurve;

    /// <summary>
    /// The base value AI use to attack, and use to defense : if the base Attack Value > base defence, then the ai will attack without renouncing
    /// </summary>
    public float BaseAttackValue;

    /// <summary>
    /// Neutral Natural Value use to determine if the AI defense herself or Not
    /// </summary>
    [Sirenix.OdinInspector.Title("Other", null, Sirenix.OdinInspector.TitleAlignments.Left, true)]
    public float NeutralNaturalValue = 4.3f;

    /// <summary>
    /// Neutral Discard Card Coefficient used as malus to devaluate discardable cards
    /// </summary>
    public float NeutralDiscardCardCoeff = 1f;

    /// <summary>
    /// When the AI goes to Level 2 the progression is increased according to ProgressionPerTurn
    /// </summary>
    public int ProgressionLevelStep1 = 40;

    /// <summary>
    /// When the AI goes to Level 3 the progression is increased according to ProgressionPerTurn
    /// </summary>
    public int ProgressionLevelStep2 = 80;

    /// <summary>
    /// When the AI goes to the last Level the progression is increased according to ProgressionPerTurn
    /// </summary>
    public int ProgressionLevelStep3 = 100;

    /// <summary>
    /// The progression increased by turn
    /// </summary>
    public float ProgressionPerTurn = 1f;

    /// <summary>
    /// The Chance that the AI Play the card that started as Pending and is valid
    /// </summary>
    public float ChanceToPlayPendingCard = 0.75f;

    /// <summary>
    /// The Value of the next card on the deck which will be compared to the current Best To distribute the card of Yellowstone
    /// </summary>
    public int ToleranceRange = 5;

    /// <summary>
    /// Natural value of risk
    /// </summary>
    public float BaseCoeffDrawRiskDiscard = 0.5f;
    /// <summary>
    /// Natural value of risk
    /// </summary>
    public float BaseCoeffDrawCantPlayBang = 0.5f;

	#endregion PARAMETRES
}
