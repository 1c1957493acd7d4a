/*
 * Purpose of a card selection: draw, discard, lose life, steal, or none.
 */
namespace Assets.Code.View.Game.UI
{
    public enum SelectionMode
    {
        None = 0,
        Draw = 1,
        Discard = 2,
        LoseLife = 3,
        Steal = 4
    }
}
