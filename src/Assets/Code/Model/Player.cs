/*
 * Holds one player's game state: character data, life, role, range values and turn and ownership
 * flags. Assigning DataCharacter resets life, scope and distance from the character, so a copy
 * must set that first and then its own values. Equality compares Index only, and the == operator
 * handles nulls itself. The FoldoutGroup attributes group every field in the Odin inspector under
 * a title built by ToString.
 */
using System;
using Assets.Code.Data;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Assets.Code.Model
{
    public class Player : IEquatable<Player>
    {
		/// <summary>
		/// Serialized but hidden, so the inspector edits it through the DataCharacter property and
		/// the setter's FillPlayer runs.
		/// </summary>
		[SerializeField, HideInInspector]
        private DataCharacter _dataCharacter;
		
		/// <summary>
		/// "$PlayerTitle" makes Odin take the foldout title from PlayerTitle, which returns
		/// ToString.
		/// </summary>
		[FoldoutGroup("$PlayerTitle", order: 0), ShowInInspector] 
		public DataCharacter DataCharacter
		{
			get => _dataCharacter;
			set
			{
				_dataCharacter = value;
                // Each assignment of a non-null character overwrites Life, MaxLife, Scope and
                // Distance. Null leaves them as they were.
                FillPlayer();
			}
		}
		
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public int Life;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public int MaxLife;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public PlayerRole Role;
		private string _playerName = string.Empty;

		[FoldoutGroup("$PlayerTitle", order: 0)]
		public string Name
		{
			// Bots report their character's name, or "Unknown" with no character. Other players
			// return the stored name. The setter always stores, even for a bot.
			get => IsBot ? (DataCharacter != null ? DataCharacter.Name : "Unknown") : _playerName;
            set => _playerName = value;
		}
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public int Index;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public int Scope;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public int RangeAttack;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public int Distance;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public int CountCardsInHand;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public int CountCardsInReserve;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public bool IsCurrentPlayer;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public bool IsTargetPlayer;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public bool IsMainPlayer;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public bool IsLocalPlayer;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public bool IsPreviousLocalPlayer;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public bool IsPreviousPlayer;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public bool IsBot;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public bool IsOnline;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public Domain.Player.PlayerType PlayerType;
		[FoldoutGroup("$PlayerTitle", order: 0)]
		public DataCard DataCardWeapon;
		public bool IsInJail;
		
		/// <summary>
		/// Zero or negative life counts as dead.
		/// </summary>
		public bool IsDead => Life <= 0;

		public Player(int index)
		{
            Index = index;
		}
		
		public Player(Player player)
		{
			// Assigned first because its setter resets Life, MaxLife, Scope and Distance, which
			// the next lines then overwrite with the copied values. Fields not listed here, such
			// as IsTargetPlayer, IsOnline and RangeAttack, keep their defaults.
			DataCharacter = player.DataCharacter;
			Life = player.Life;
			MaxLife = player.MaxLife;
			Role = player.Role;
			// Reads through the getter, so copying a bot stores its character name in _playerName.
			Name = player.Name;
			IsCurrentPlayer = player.IsCurrentPlayer;
			IsMainPlayer = player.IsMainPlayer;
			PlayerType = player.PlayerType;
			DataCardWeapon = player.DataCardWeapon;
			IsBot = player.IsBot;
			IsLocalPlayer = player.IsLocalPlayer;
			Scope = player.Scope;
			Distance = player.Distance;
			CountCardsInHand = player.CountCardsInHand;
			CountCardsInReserve = player.CountCardsInReserve;
			Index = player.Index;
			IsInJail = player.IsInJail;
		}

        private string PlayerTitle()
        {
            return ToString();
        }

        private void FillPlayer()
		{
			// Example: a character with Life 4 gives Life 4, MaxLife 4, Scope 1 and Distance 0.
			if (DataCharacter != null)
			{
				Life = DataCharacter.Life;
				MaxLife = DataCharacter.Life;
				Scope = 1;
				Distance = 0;
			}
		}

        public T GetAbility<T>() where T : class
		{
			// Yields null when there is no character or its Behaviour is not a T.
			return this?.DataCharacter?.Behaviour as T;
		}

		public bool IsRolePublic()
		{
			// && binds tighter than ||: the role is public for a dead player who is not the target
			// player, or for any Sheriff.
			return IsDead && !IsTargetPlayer || Role == PlayerRole.Sheriff;
		}

        public override string ToString()
        {
            return $"{Name} as {Role} ({DataCharacter?.Name}) - {Life}/{MaxLife}";
        }

        public override bool Equals(object obj)
        {
            if (obj is Player)
            {
                return Equals((Player)obj);
            }

            return false;
        }

        /// <summary>
        /// Players match on Index alone, whatever their character or name. A null other gives false
        /// because int? null never equals an int.
        /// </summary>
        public bool Equals(Player other) => Index == other?.Index;

        public static bool operator ==(Player player1, Player player2)
        {
            // Uses "is null" rather than == so the check doesn't call this operator again.
            if ((player1 is null && !(player2 is null))
                || (!(player1 is null) && player2 is null))
            {
                return false;
            }

            if (player1 is null && player2 is null)
            {
                return true;
            }
            
            return player1.Equals(player2);
        }

        public static bool operator !=(Player player1, Player player2) => !(player1 == player2);
    }
}
