/*
 * Wraps a game state snapshot with a message type, a local and a target player ID, and an int
 * array payload, as one protobuf message.
 */
using ProtoBuf;
using RentaBex.WelviNor.Plugin.Domain.Message;

namespace RentaBex.Bang.Domain
{
	[ProtoContract]
	public class BangMessage : IMessage
	{
		[ProtoMember(1)]
		public BangGameState GameState;
		[ProtoMember(2)]
		public BangMessageType MessageType;
		[ProtoMember(3)]
		public int LocalPlayerId;
		[ProtoMember(4)]
		public int TargetPlayerId;
		[ProtoMember(5)]
		public int[] MessageData;
		public BangMessage(){}

		/// <summary>
		/// When omitted, targetPlayerId defaults to 0 and messageData to null.
		/// </summary>
		public BangMessage(BangGameState gameState, BangMessageType messageType, int localPlayerId, int targetPlayerId = 0, int[] messageData = null)
		{
			GameState = gameState;
			MessageType     = messageType;
			LocalPlayerId   = localPlayerId;
			TargetPlayerId  = targetPlayerId;
			MessageData     = messageData;
		}
	}
	/// <summary>
	/// Serialized as numbers, so inserting or reordering members changes what stored or sent
	/// messages mean. The last four names are aliases.
	/// </summary>
	public enum BangMessageType
	{
		GameInitialized,
		NextPlayer,
		CardMoving,
		BeginShoot,
		EndShoot,
		ShowJail,
		HideJail,
		Kill,
		ChangeLife,
		PlayAnimation,
		EquipWeapon,
		RefreshPlayerTarget,
		ShowAbility,
		ShowSlotMachine,
		HideSlotMachine,
		ShowCardSlotMachine,
		ChangeGuessedPlayer,
		DynamiteExplosion,
       EmptyBoardReconnection,
		KillPlayer = Kill,
		PlayerRoleGuessed = ChangeGuessedPlayer,
		TruncateLoadedGameState = EmptyBoardReconnection,
		RefreshBoard = RefreshPlayerTarget
    }
}
