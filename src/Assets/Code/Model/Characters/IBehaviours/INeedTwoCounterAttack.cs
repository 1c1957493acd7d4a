namespace Assets.Code.Model.Characters.IBehaviours
{
    /// <summary>Marks a character whose Bang! needs two counter-attacks to be stopped.</summary>
    public interface INeedTwoCounterAttack
    {
    }
}
