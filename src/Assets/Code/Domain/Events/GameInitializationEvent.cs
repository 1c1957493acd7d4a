/*
 * Carries a new game's setup, a list of PlayerParameter plus a random seed, and turns each
 * parameter into a seat. PlayerParameter holds a character key, a display name and a PlayerType.
 * ToPlayerSeat chooses the seat class from that type, and IsAI tells whether the type is one of
 * the three AI levels.
 */
using System;
using System.Collections.Generic;
using Assets.Code.Domain.Player;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.WelviNor.Plugin.Domain.Players;
using ProtoBuf;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Assets.Code.Domain.Events
{
    [Serializable, ProtoContract]
    public class GameInitializationEvent : IEvent
    {
        [ProtoMember(1), ShowInInspector]
        public int PlayerLocalID { get; set; }

        [ProtoMember(2), HideInInspector]
        public long Time { get; set; }

        [ProtoMember(3), ShowInInspector, ListDrawerSettings(Expanded = false)]
        public List<PlayerParameter> PlayerParameters;
        
        [ProtoMember(4)]
        public int RandomSeed { get; set; }
        public GameInitializationEvent()  {}
        public GameInitializationEvent(int playerLocalId, List<PlayerParameter> playerParameters, int seed)
        {
            PlayerLocalID = playerLocalId;
            // Stores Unity's seconds since startup truncated to whole seconds, so 12.7 becomes 12.
            Time = (int)UnityEngine.Time.time;
            PlayerParameters = playerParameters;
            RandomSeed = seed;
        }
    }
    
[Serializable, ProtoContract]
public class PlayerParameter
{
    [ProtoMember(1), HideInInspector]
    public string DataCharacterKeyName;

    [ProtoMember(2)]
    public string Name;

    [ProtoMember(3)]
    public PlayerType PlayerType;

    public PlayerParameter()
    {}

    public PlayerParameter(string dataCharacterKeyName, string name, PlayerType playerType)
    {
        this.DataCharacterKeyName = dataCharacterKeyName;
        this.Name = name;
        this.PlayerType = playerType;
    }

    /// <summary>
    /// Local gives a LocalPlayerSeat, and the two online types give a DistantPlayerSeat whose Name
    /// and LocalId are set afterwards. Any other type, Empty and the AI levels alike, gives a
    /// RobotPlayerSeat. index is passed to every seat.
    /// </summary>
    public IPlayerSeat ToPlayerSeat(int index)
    {
        IPlayerSeat player = null;
        if (PlayerType == PlayerType.Local)
            player = new LocalPlayerSeat(index, Name);
        else if(PlayerType == PlayerType.OnlineFriend || PlayerType == PlayerType.OnlineFreeSlot)
        {
            player = new DistantPlayerSeat();
            player.Name = Name;
            player.LocalId = index;
        }
        else
            player  =  new RobotPlayerSeat(index, Name);

        return player;
    }

    
    /// <summary>
    /// Aliases such as Robot or Computer share AIEasy's value and so also count. Empty does not.
    /// </summary>
    public bool IsAI()
    {
        return this.PlayerType == PlayerType.AIEasy || this.PlayerType == PlayerType.AINormal || this.PlayerType == PlayerType.AIExpert;
    }
    
    

}

}
