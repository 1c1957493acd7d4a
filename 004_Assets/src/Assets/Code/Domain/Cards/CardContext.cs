namespace Assets.Code.Domain.Cards
{
    public enum CardContext
    {
        Unknown, LoseLife, Steal, Discard, LastChance
    }
}
