/*
 * Adds a creation time, a last-turn time and the guessed roles to the shared game state.
 */
using System;
using System.Collections.Generic;
using RentaBex.Bang.Domain;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using ProtoBuf;
using Sirenix.OdinInspector;

[Serializable()]
[ProtoContract]
public class BangGameState: GameStateBase
{
    [ProtoMember(3)]
    public double CreationDateTime;
    [ProtoMember(4)]
    public double LastTurnDateTime;
    [ProtoMember(5)]
    public byte[] PlayerRoleGuessed;
    

    /// <summary>
    /// Reads and writes the inherited Events list directly, with no ProtoMember, so it adds nothing
    /// to serialization.
    /// </summary>
    [ShowInInspector]
    [HideReferenceObjectPicker]
    public List<IEvent> EventsToShow
    {
        get { return Events;}
        set { Events = value;}
    }
    
}
