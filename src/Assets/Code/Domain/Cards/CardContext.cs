/*
 * Names the situation in which a card is played. The members after LastChance are aliases that
 * share the value of one of the first five.
 */
namespace Assets.Code.Domain.Cards
{
    public enum CardContext
    {
        Unknown, LoseLife, Steal, Discard, LastChance,
        // Other names of the contexts above
        None = Unknown,
        Default = Unknown,
        Normal = Unknown,
        Play = Unknown,
        Game = Unknown,
        CounterAttack = LoseLife,
        OnHit = LoseLife,
        Defend = LoseLife,
        Immediate = LastChance,
        OnCounterAttack = LastChance,
        OnHitWithDynamite = LastChance
    }
}
