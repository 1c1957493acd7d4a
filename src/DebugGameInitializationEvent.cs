/*
 * Game initialization event that adds a list of cards to pick, starting empty, and passes the
 * local id, player parameters and seed to its base.
 */
using Assets.Code.Domain.Events;
using System.Collections.Generic;

public class DebugGameInitializationEvent : GameInitializationEvent
{
    public List<DataCard> CardsToPick = new List<DataCard>();
    public DebugGameInitializationEvent(int playerLocalId, List<PlayerParameter> playerParameters, int seed) : base(playerLocalId, playerParameters, seed)
    {
    }
}
