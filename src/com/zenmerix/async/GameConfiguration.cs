using ProtoBuf;

namespace com.zenmerix.async
{
    /// <summary>The settings of an online game, as the game server keeps them.</summary>
    [ProtoContract(Name = "GameConfiguration")]
    public class GameConfiguration
    {
        /// <summary>
        /// Null strings are not written and read back as null.
        /// </summary>
        [ProtoMember(1)]
        public string name { get; set; }

        [ProtoMember(2)]
        public bool rated { get; set; }

        [ProtoMember(3)]
        public int min_players { get; set; }

        [ProtoMember(4)]
        public int max_players { get; set; }

        /// <summary>
        /// The @ lets the keyword private serve as the property name.
        /// </summary>
        [ProtoMember(5)]
        public bool @private { get; set; }

        /// <summary>Seconds a player has to play.</summary>
        [ProtoMember(6)]
        public int timeout { get; set; }

        [ProtoMember(7)]
        public GameMode game_mode { get; set; }

        [ProtoMember(8)]
        public int first_player { get; set; }

        /// <summary>The game's own data (its serialized state).</summary>
        [ProtoMember(9)]
        public byte[] data { get; set; }

        /// <summary>
        /// Values are wire numbers. No member is 0, so an unset game_mode matches neither.
        /// </summary>
        [ProtoContract(Name = "GameMode")]
        public enum GameMode
        {
            [ProtoEnum(Name = "Synchronous", Value = 1)]
            Synchronous = 1,

            [ProtoEnum(Name = "Asynchronous", Value = 2)]
            Asynchronous = 2
        }

        /// <summary>
        /// Declares no values.
        /// </summary>
        [ProtoContract(Name = "Observers")]
        public enum Observers
        {
        }
    }
}
