/*
 * Player roles, with Unknown as the zero default of the enum.
 */
namespace Assets.Code.Model
{
    public enum PlayerRole
    {
        Unknown = 0,
        Sheriff = 1,
        DeputySheriff = 2,
        Outlaw = 3,
        Renegade = 4,
    }
}
