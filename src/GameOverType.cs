/// <summary>
/// Winning side. Values start at 1, and the Victory names are aliases.
/// </summary>
public enum GameOverType
{
    SheriffAndDeputy = 1,
    Outlaw = 2,
    Renegade = 3,
    SheriffVictory = SheriffAndDeputy,
    OutlawVictory = Outlaw,
    RenegadeVictory = Renegade
}
