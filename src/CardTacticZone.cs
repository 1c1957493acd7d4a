/// <summary>
/// Holds one tactic type with a float coefficient that defaults to 1.
/// </summary>
public class CardTacticZone
{
    public TacticType Tactic;
    public float Coeff = 1;
}
