/*
 * Enumerations that classify cards: symbol, timing type, quantity rule, suit, discard rule, target
 * and distance rule. TypeCard is a Flags set. CardValue, Target and DistanceType also use distinct
 * power-of-two values.
 */
using System;

public enum SymboleCard
{
    None = 0,
    InflictDamage = 1,
    AvoidDamage = 2,
    Dynamite = 3,
    Equipment = 4,
    Other = 5
}

namespace Assets.Code.Model.Cards
{
    [Flags]
    public enum TypeCard
    {
        Immediate = 0x1,
        Permanent = 0x2,
        Pending = 0x4,
        /// <summary>
        /// 0x1 | 0x2 | 0x4 gives 0x7, which covers every timing.
        /// </summary>
        All = Immediate | Permanent | Pending
    }

    public enum CardQuantityType
    {
        Fixed = 1,
        PlayerCount = 2,
    }

    public enum CardValue : int
    {
        Heart = 1,
        Tiles = 2,
        Clovers = 4,
        Pikes = 8,
    }

    public enum DiscardCardType
    {
        This = 1,
        Any = 2,
        Specific = 3,
        CounterAttack = 4,
    }

    public enum Target
    {
        MainPlayer = 0x00,
        NextPlayer = 0x01,
        TargetPlayer = 0x02,
        CurrentPlayer = 0x04,
        AllPlayers = 0x08,
        AllPlayersExceptMain = 0x10,
        /// <summary>
        /// Self is an alias of MainPlayer, so both equal 0 and compare equal.
        /// </summary>
        Self = MainPlayer,
    }

    public enum DistanceType
    {
        InRangeAttack = 1,
        MaximumWithScope = 2,
        NoConstraint = 4
    }
}
