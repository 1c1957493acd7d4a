public enum GameOverType
{
    SheriffAndDeputy = 1,
    Outlaw = 2,
    Renegade = 3,
    Win1 = SheriffAndDeputy,
    Win2 = Outlaw,
    Win3 = Renegade,
    SheriffVictory = SheriffAndDeputy,
    OutlawVictory = Outlaw,
    RenegadeVictory = Renegade
}
