/*
 * Writes one object to a protobuf-net ProtoWriter by mapping an integer type key to a strongly
 * typed Write call. Keys run from 0 to 259 with one case each. The TypeModel base class calls
 * Serialize with the key it resolved for the object's type. Each case casts the boxed value to
 * that key's type so that C# picks the matching Write overload at compile time. Keys are grouped:
 * concrete game and domain classes first, then the com.zenmerix, push and async types, then
 * interfaces and base types, and last the nested and standalone types such as Achievement.Status
 * and CardZone.
 */
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class SoldeLix : TypeModel
{
	/// <summary>
	/// The value arrives boxed as object, and only the key decides which type it is cast back to.
	/// If the runtime type is not assignable to the type named in the case, a reference cast throws
	/// InvalidCastException. Unboxing to a value type needs the boxed type to match exactly.
	/// Nothing here checks value for null: a null cast to a reference type reaches Write as null,
	/// while unboxing a null throws NullReferenceException.
	/// </summary>
	protected override void Serialize(int key, object value, ProtoWriter dest)
	{
		// The switch has no default, so a key outside 0–259 falls through and the method returns
		// without writing or throwing. To add a type, give it the next free key, add a case and a
		// Write overload for it, and keep this key-to-type pairing in step with the key the model
		// assigns that type. If they drift apart, objects are written by the wrong overload or
		// fail their cast.
		switch (key)
		{
			// Keys 0–2 are the three concrete seat classes. The overload follows the cast's static
			// type, not the object's runtime type. For example, a LocalPlayerSeat passed with key
			// 1 binds to Write(LocalPlayerSeat), but the same object passed with key 219 binds to
			// Write(IPlayerSeat), so the key alone decides which layout is written.
			case 0 :
				Write((RentaBex.WelviNor.Plugin.Domain.Players.DistantPlayerSeat)value, dest);
			break;
			case 1 :
				Write((RentaBex.WelviNor.Plugin.Domain.Players.LocalPlayerSeat)value, dest);
			break;
			case 2 :
				Write((RentaBex.WelviNor.Plugin.Domain.Players.RobotPlayerSeat)value, dest);
			break;
			case 3 :
				// BangMessage at key 3 and BangGameState at key 4 come before the event classes.
				// BangMessageType, whose name matches, is keyed much later at 255, so a message
				// and its type value never share a key.
				Write((RentaBex.Bang.Domain.BangMessage)value, dest);
			break;
			case 4 :
				Write((BangGameState)value, dest);
			break;
			case 5 :
				// Keys 5 through 22 cover the event classes of Assets.Code.Domain.Events.
				// ITargetPlayerEvent from the same namespace is keyed separately at 223, and the
				// type nested in JailEvent at 252, so each case here writes only the class named
				// in it.
				Write((Assets.Code.Domain.Events.DiscardCardsEvent)value, dest);
			break;
			case 6 :
				Write((Assets.Code.Domain.Events.DrawCardEvent)value, dest);
			break;
			case 7 :
				Write((Assets.Code.Domain.Events.DrawCardFromDiscardEvent)value, dest);
			break;
			case 8 :
				Write((Assets.Code.Domain.Events.DrawForAllEvent)value, dest);
			break;
			case 9 :
				Write((Assets.Code.Domain.Events.GameInitializationEvent)value, dest);
			break;
			case 10 :
				Write((Assets.Code.Domain.Events.GiveCardEvent)value, dest);
			break;
			case 11 :
				Write((Assets.Code.Domain.Events.JailEvent)value, dest);
			break;
			case 12 :
				// Key 12 casts to PlayCardEvent and key 13 to PlayCardOnPlayerEvent. If the keys
				// for these two were swapped for an object, the cast would throw
				// InvalidCastException, unless one type derives from the other. In that case the
				// object would quietly be written with the other type's overload.
				Write((Assets.Code.Domain.Events.PlayCardEvent)value, dest);
			break;
			case 13 :
				Write((Assets.Code.Domain.Events.PlayCardOnPlayerEvent)value, dest);
			break;
			case 14 :
				Write((Assets.Code.Domain.Events.PlayerChangeLife)value, dest);
			break;
			case 15 :
				Write((Assets.Code.Domain.Events.PutCardInReserveEvent)value, dest);
			break;
			case 16 :
				Write((Assets.Code.Domain.Events.StartOfTurnEvent)value, dest);
			break;
			case 17 :
				Write((Assets.Code.Domain.Events.StealCardEvent)value, dest);
			break;
			case 18 :
				Write((Assets.Code.Domain.Events.TurnEndedEvent)value, dest);
			break;
			case 19 :
				Write((Assets.Code.Domain.Events.UseAbility)value, dest);
			break;
			case 20 :
				Write((Assets.Code.Domain.Events.EndOfActionEvent)value, dest);
			break;
			case 21 :
				// GameOverEvent at 21 and GameOverType at 254 are separate types with separate
				// overloads, keyed far apart despite the shared prefix.
				Write((Assets.Code.Domain.Events.GameOverEvent)value, dest);
			break;
			case 22 :
				Write((Assets.Code.Domain.Events.DrawCardSlotMachineEvent)value, dest);
			break;
			case 23 :
				// Keys 23–45 hold types declared directly in com.zenmerix. IGameDetails at 44 and
				// IPlayer at 45 have their own overloads, so any object passed with those keys is
				// written through that overload whatever its runtime type.
				Write((com.zenmerix.Player)value, dest);
			break;
			case 24 :
				Write((com.zenmerix.GameData)value, dest);
			break;
			case 25 :
				Write((com.zenmerix.PlayerPreferences)value, dest);
			break;
			case 26 :
				Write((com.zenmerix.Table)value, dest);
			break;
			case 27 :
				Write((com.zenmerix.Client)value, dest);
			break;
			case 28 :
				Write((com.zenmerix.Buddy)value, dest);
			break;
			case 29 :
				Write((com.zenmerix.BuddyList)value, dest);
			break;
			case 30 :
				Write((com.zenmerix.Avatar)value, dest);
			break;
			case 31 :
				Write((com.zenmerix.Rank)value, dest);
			break;
			case 32 :
				Write((com.zenmerix.PlayerRankingUpdate)value, dest);
			break;
			case 33 :
				Write((com.zenmerix.RankingUpdate)value, dest);
			break;
			case 34 :
				Write((com.zenmerix.FinalScore)value, dest);
			break;
			case 35 :
				Write((com.zenmerix.GameRankingInfo)value, dest);
			break;
			case 36 :
				Write((com.zenmerix.GameOutcome)value, dest);
			break;
			case 37 :
				Write((com.zenmerix.PlayerAchievement)value, dest);
			break;
			case 38 :
				Write((com.zenmerix.Achievement)value, dest);
			break;
			case 39 :
				Write((com.zenmerix.PlayerAchievementUpdate)value, dest);
			break;
			case 40 :
				Write((com.zenmerix.AchievementUpdate)value, dest);
			break;
			case 41 :
				// AccessRights is written here at key 41, while AccessRights.Right, nested inside
				// it, is written at key 228 by a different overload.
				Write((com.zenmerix.AccessRights)value, dest);
			break;
			case 42 :
				Write((com.zenmerix.Invitation)value, dest);
			break;
			case 43 :
				Write((com.zenmerix.RematchData)value, dest);
			break;
			case 44 :
				Write((com.zenmerix.IGameDetails)value, dest);
			break;
			case 45 :
				Write((com.zenmerix.IPlayer)value, dest);
			break;
			case 46 :
				// Keys 46–63 hold the com.zenmerix.game.push types. Devices uses key 46 and its
				// nested Devices.Type uses 229. Both casts compile for any key, so a mix-up
				// between a type and its nested type is not caught until run time.
				Write((com.zenmerix.game.push.Devices)value, dest);
			break;
			case 47 :
				Write((com.zenmerix.game.push.Device)value, dest);
			break;
			case 48 :
				Write((com.zenmerix.game.push.DeviceType)value, dest);
			break;
			case 49 :
				Write((com.zenmerix.game.push.Notification)value, dest);
			break;
			case 50 :
				Write((com.zenmerix.game.push.PushToDevice)value, dest);
			break;
			case 51 :
				Write((com.zenmerix.game.push.Error)value, dest);
			break;
			case 52 :
				Write((com.zenmerix.game.push.RegisterPushObject)value, dest);
			break;
			case 53 :
				Write((com.zenmerix.game.push.PushObjectRegistration)value, dest);
			break;
			case 54 :
				Write((com.zenmerix.game.push.UnregisterPushObject)value, dest);
			break;
			case 55 :
				Write((com.zenmerix.game.push.PushObjectUnregistered)value, dest);
			break;
			case 56 :
				Write((com.zenmerix.game.push.EnablePushNotification)value, dest);
			break;
			case 57 :
				Write((com.zenmerix.game.push.PushRegistration)value, dest);
			break;
			case 58 :
				Write((com.zenmerix.game.push.PushContext)value, dest);
			break;
			case 59 :
				Write((com.zenmerix.game.push.SteamPushRegistration)value, dest);
			break;
			case 60 :
				Write((com.zenmerix.game.push.SteamPushContext)value, dest);
			break;
			case 61 :
				Write((com.zenmerix.game.push.TokenMessage)value, dest);
			break;
			case 62 :
				Write((com.zenmerix.game.push.InvalidTokenMessage)value, dest);
			break;
			case 63 :
				Write((com.zenmerix.game.push.TokenChangedMessage)value, dest);
			break;
			case 64 :
				// The @ prefix lets the contextual keyword async be used as a namespace segment.
				// It does not change the name, so these are com.zenmerix.async types, keyed 64
				// through 218.
				Write((com.zenmerix.@async.Session)value, dest);
			break;
			case 65 :
				Write((com.zenmerix.@async.AutomatchGameData)value, dest);
			break;
			case 66 :
				Write((com.zenmerix.@async.StatusReport)value, dest);
			break;
			case 67 :
				Write((com.zenmerix.@async.NotificationData)value, dest);
			break;
			case 68 :
				Write((com.zenmerix.@async.AsyncBuddy)value, dest);
			break;
			case 69 :
				Write((com.zenmerix.@async.AsyncBuddyList)value, dest);
			break;
			case 70 :
				Write((com.zenmerix.@async.AsyncIgnore)value, dest);
			break;
			case 71 :
				Write((com.zenmerix.@async.AsyncIgnoreList)value, dest);
			break;
			case 72 :
				Write((com.zenmerix.@async.KarmaUpdate)value, dest);
			break;
			case 73 :
				Write((com.zenmerix.@async.Packet)value, dest);
			break;
			case 74 :
				Write((com.zenmerix.@async.AsyncAuthRequest)value, dest);
			break;
			case 75 :
				Write((com.zenmerix.@async.AsyncUnlinkDeviceRequest)value, dest);
			break;
			case 76 :
				Write((com.zenmerix.@async.AsyncDeviceUnlinkedRequest)value, dest);
			break;
			case 77 :
				Write((com.zenmerix.@async.AsyncConnectedRequest)value, dest);
			break;
			case 78 :
				Write((com.zenmerix.@async.AsyncConnectionErrorRequest)value, dest);
			break;
			case 79 :
				Write((com.zenmerix.@async.AsyncDisconnectRequest)value, dest);
			break;
			case 80 :
				Write((com.zenmerix.@async.EngageGameRequest)value, dest);
			break;
			case 81 :
				Write((com.zenmerix.@async.GameEngagedRequest)value, dest);
			break;
			case 82 :
				Write((com.zenmerix.@async.DisengageGameRequest)value, dest);
			break;
			case 83 :
				Write((com.zenmerix.@async.GameDisengagedRequest)value, dest);
			break;
			case 84 :
				Write((com.zenmerix.@async.GameCreatedRequest)value, dest);
			break;
			case 85 :
				Write((com.zenmerix.@async.EngageGameWithFriendsRequest)value, dest);
			break;
			case 86 :
				Write((com.zenmerix.@async.PlayerJoinedRequest)value, dest);
			break;
			case 87 :
				Write((com.zenmerix.@async.AskServerStatisticsRequest)value, dest);
			break;
			case 88 :
				Write((com.zenmerix.@async.ServerStatisticsRequest)value, dest);
			break;
			case 89 :
				Write((com.zenmerix.@async.EstimateGameEngagementDurationRequest)value, dest);
			break;
			case 90 :
				Write((com.zenmerix.@async.GameEngagementDurationEstimationRequest)value, dest);
			break;
			case 91 :
				Write((com.zenmerix.@async.ActionRequiredRequest)value, dest);
			break;
			case 92 :
				Write((com.zenmerix.@async.CommitActionRequest)value, dest);
			break;
			case 93 :
				Write((com.zenmerix.@async.ActionCommitedRequest)value, dest);
			break;
			case 94 :
				Write((com.zenmerix.@async.MulticastDataRequest)value, dest);
			break;
			case 95 :
				Write((com.zenmerix.@async.ClientDataRequest)value, dest);
			break;
			case 96 :
				Write((com.zenmerix.@async.MulticastChatRequest)value, dest);
			break;
			case 97 :
				Write((com.zenmerix.@async.ClientChatRequest)value, dest);
			break;
			case 98 :
				Write((com.zenmerix.@async.ClientChatBlockedRequest)value, dest);
			break;
			case 99 :
				Write((com.zenmerix.@async.GetChatHistoryRequest)value, dest);
			break;
			case 100 :
				// ChatHistoryEntry at key 100 sits among the chat request types at 96–101. Its key
				// is given by position in the list, not by whether the name ends in Request.
				Write((com.zenmerix.@async.ChatHistoryEntry)value, dest);
			break;
			case 101 :
				Write((com.zenmerix.@async.ClientChatHistoryRequest)value, dest);
			break;
			case 102 :
				Write((com.zenmerix.@async.PlayerTimeoutRequest)value, dest);
			break;
			case 103 :
				Write((com.zenmerix.@async.ErrorRequest)value, dest);
			break;
			case 104 :
				Write((com.zenmerix.@async.PlayerPresenceUpdateRequest)value, dest);
			break;
			case 105 :
				Write((com.zenmerix.@async.GameOverRequest)value, dest);
			break;
			case 106 :
				Write((com.zenmerix.@async.GameOutcomeRequest)value, dest);
			break;
			case 107 :
				Write((com.zenmerix.@async.GameOutcomeConfirmationRequest)value, dest);
			break;
			case 108 :
				Write((com.zenmerix.@async.GameAbortRequest)value, dest);
			break;
			case 109 :
				Write((com.zenmerix.@async.GameAbortedRequest)value, dest);
			break;
			case 110 :
				Write((com.zenmerix.@async.GameAbortedConfirmationRequest)value, dest);
			break;
			case 111 :
				Write((com.zenmerix.@async.GameForfeitRequest)value, dest);
			break;
			case 112 :
				Write((com.zenmerix.@async.GameForfeitedRequest)value, dest);
			break;
			case 113 :
				Write((com.zenmerix.@async.WaitingMessagesRequest)value, dest);
			break;
			case 114 :
				Write((com.zenmerix.@async.WhatsNewPussycatRequest)value, dest);
			break;
			case 115 :
				Write((com.zenmerix.@async.GameStatusReportRequest)value, dest);
			break;
			case 116 :
				Write((com.zenmerix.@async.AsyncBuddyListRequest)value, dest);
			break;
			case 117 :
				Write((com.zenmerix.@async.AsyncBuddyListContentRequest)value, dest);
			break;
			case 118 :
				Write((com.zenmerix.@async.AsyncBuddyPresencePartialUpdateRequest)value, dest);
			break;
			case 119 :
				Write((com.zenmerix.@async.AsyncBuddyManagementRequest)value, dest);
			break;
			case 120 :
				Write((com.zenmerix.@async.AsyncBuddyAddedRequest)value, dest);
			break;
			case 121 :
				Write((com.zenmerix.@async.AsyncBuddyRemovedRequest)value, dest);
			break;
			case 122 :
				Write((com.zenmerix.@async.SubscribePresenceServiceRequest)value, dest);
			break;
			case 123 :
				Write((com.zenmerix.@async.UnsubscribePresenceServiceRequest)value, dest);
			break;
			case 124 :
				Write((com.zenmerix.@async.RegisterPresenceRequest)value, dest);
			break;
			case 125 :
				Write((com.zenmerix.@async.UnregisterPresenceRequest)value, dest);
			break;
			case 126 :
				Write((com.zenmerix.@async.SwitchedToGameRequest)value, dest);
			break;
			case 127 :
				Write((com.zenmerix.@async.EnterLobbyRequest)value, dest);
			break;
			case 128 :
				Write((com.zenmerix.@async.LobbyEnteredRequest)value, dest);
			break;
			case 129 :
				Write((com.zenmerix.@async.ExitLobbyRequest)value, dest);
			break;
			case 130 :
				Write((com.zenmerix.@async.LobbyExitedRequest)value, dest);
			break;
			case 131 :
				Write((com.zenmerix.@async.LobbyPlayerListRequest)value, dest);
			break;
			case 132 :
				Write((com.zenmerix.@async.AskPlayerInfoRequest)value, dest);
			break;
			case 133 :
				Write((com.zenmerix.@async.LobbyPlayerInfoRequest)value, dest);
			break;
			case 134 :
				Write((com.zenmerix.@async.LobbyCreateGameRequest)value, dest);
			break;
			case 135 :
				Write((com.zenmerix.@async.LobbyGameCreatedRequest)value, dest);
			break;
			case 136 :
				Write((com.zenmerix.@async.LobbyGameListRequest)value, dest);
			break;
			case 137 :
				// GameList at 137 falls between the lobby requests at 136 and 138, so neighbouring
				// keys do not imply related wire formats.
				Write((com.zenmerix.@async.GameList)value, dest);
			break;
			case 138 :
				Write((com.zenmerix.@async.LobbyJoinGameRequest)value, dest);
			break;
			case 139 :
				Write((com.zenmerix.@async.LobbyNewPlayerRequest)value, dest);
			break;
			case 140 :
				Write((com.zenmerix.@async.LobbyJoinDeniedRequest)value, dest);
			break;
			case 141 :
				Write((com.zenmerix.@async.LobbyLeaveGameRequest)value, dest);
			break;
			case 142 :
				Write((com.zenmerix.@async.LobbyPlayerLeftGameRequest)value, dest);
			break;
			case 143 :
				Write((com.zenmerix.@async.PlayerReplacedRequest)value, dest);
			break;
			case 144 :
				Write((com.zenmerix.@async.LeaveSyncGameRequest)value, dest);
			break;
			case 145 :
				Write((com.zenmerix.@async.ResumeSyncGameRequest)value, dest);
			break;
			case 146 :
				Write((com.zenmerix.@async.AnswerInvitationRequest)value, dest);
			break;
			case 147 :
				Write((com.zenmerix.@async.InvitationAnsweredRequest)value, dest);
			break;
			case 148 :
				Write((com.zenmerix.@async.PauseClockRequest)value, dest);
			break;
			case 149 :
				Write((com.zenmerix.@async.ClockPausedRequest)value, dest);
			break;
			case 150 :
				Write((com.zenmerix.@async.ResumeClockRequest)value, dest);
			break;
			case 151 :
				Write((com.zenmerix.@async.ClockResumedRequest)value, dest);
			break;
			case 152 :
				Write((com.zenmerix.@async.GetClocksRequest)value, dest);
			break;
			case 153 :
				Write((com.zenmerix.@async.ClocksStatusRequest)value, dest);
			break;
			case 154 :
				Write((com.zenmerix.@async.AsyncIgnoreListRequest)value, dest);
			break;
			case 155 :
				Write((com.zenmerix.@async.AsyncIgnoreListContentRequest)value, dest);
			break;
			case 156 :
				Write((com.zenmerix.@async.AsyncIgnoreManagementRequest)value, dest);
			break;
			case 157 :
				Write((com.zenmerix.@async.AsyncIgnoreAddedRequest)value, dest);
			break;
			case 158 :
				Write((com.zenmerix.@async.AsyncIgnoreRemovedRequest)value, dest);
			break;
			case 159 :
				Write((com.zenmerix.@async.UserDataUpdateRequiredRequest)value, dest);
			break;
			case 160 :
				Write((com.zenmerix.@async.UpdateUserDataRequest)value, dest);
			break;
			case 161 :
				Write((com.zenmerix.@async.UserDataUpdatedRequest)value, dest);
			break;
			case 162 :
				Write((com.zenmerix.@async.SubscribeToObservableGameListRequest)value, dest);
			break;
			case 163 :
				Write((com.zenmerix.@async.SubscribedToObservableGameListRequest)value, dest);
			break;
			case 164 :
				Write((com.zenmerix.@async.ObservableGameListRequest)value, dest);
			break;
			case 165 :
				Write((com.zenmerix.@async.StartObserveGameRequest)value, dest);
			break;
			case 166 :
				Write((com.zenmerix.@async.StopObserveGameRequest)value, dest);
			break;
			case 167 :
				Write((com.zenmerix.@async.GameObservedRequest)value, dest);
			break;
			case 168 :
				Write((com.zenmerix.@async.GameNotification)value, dest);
			break;
			case 169 :
				Write((com.zenmerix.@async.SmallPlayer)value, dest);
			break;
			case 170 :
				Write((com.zenmerix.@async.GameDetails)value, dest);
			break;
			case 171 :
				Write((com.zenmerix.@async.GameConfiguration)value, dest);
			break;
			case 172 :
				Write((com.zenmerix.@async.GameClock)value, dest);
			break;
			case 173 :
				Write((com.zenmerix.@async.InvitationDetails)value, dest);
			break;
			case 174 :
				Write((com.zenmerix.@async.PlayerPregameData)value, dest);
			break;
			case 175 :
				Write((com.zenmerix.@async.Message)value, dest);
			break;
			case 176 :
				Write((com.zenmerix.@async.TableRequest)value, dest);
			break;
			case 177 :
				Write((com.zenmerix.@async.ChatRequest)value, dest);
			break;
			case 178 :
				Write((com.zenmerix.@async.AuthRequest)value, dest);
			break;
			case 179 :
				Write((com.zenmerix.@async.DisconnectRequest)value, dest);
			break;
			case 180 :
				Write((com.zenmerix.@async.TableListRequest)value, dest);
			break;
			case 181 :
				Write((com.zenmerix.@async.LurkRequest)value, dest);
			break;
			case 182 :
				Write((com.zenmerix.@async.PlayerInfoRequest)value, dest);
			break;
			case 183 :
				Write((com.zenmerix.@async.FindInfoRequest)value, dest);
			break;
			case 184 :
				Write((com.zenmerix.@async.StartGameRequest)value, dest);
			break;
			case 185 :
				// Names that differ only slightly still get separate overloads: 185 writes
				// CompressedTableList and 186 writes CompressedTableListRequest, so the caller's
				// key must name the exact type.
				Write((com.zenmerix.@async.CompressedTableList)value, dest);
			break;
			case 186 :
				Write((com.zenmerix.@async.CompressedTableListRequest)value, dest);
			break;
			case 187 :
				Write((com.zenmerix.@async.BuddyListRequest)value, dest);
			break;
			case 188 :
				Write((com.zenmerix.@async.YourTurnRequest)value, dest);
			break;
			case 189 :
				Write((com.zenmerix.@async.OKRequest)value, dest);
			break;
			case 190 :
				Write((com.zenmerix.@async.EndMatchRequest)value, dest);
			break;
			case 191 :
				Write((com.zenmerix.@async.NewPlayerRequest)value, dest);
			break;
			case 192 :
				Write((com.zenmerix.@async.LeaveGameRequest)value, dest);
			break;
			case 193 :
				Write((com.zenmerix.@async.ChangeVisibilityRequest)value, dest);
			break;
			case 194 :
				Write((com.zenmerix.@async.InitiateInvitationRequest)value, dest);
			break;
			case 195 :
				Write((com.zenmerix.@async.InvitationRequest)value, dest);
			break;
			case 196 :
				Write((com.zenmerix.@async.InvitationCancelledRequest)value, dest);
			break;
			case 197 :
				Write((com.zenmerix.@async.InvitationDeniedRequest)value, dest);
			break;
			case 198 :
				Write((com.zenmerix.@async.InvitationAcceptedRequest)value, dest);
			break;
			case 199 :
				Write((com.zenmerix.@async.RematchAcceptRequest)value, dest);
			break;
			case 200 :
				Write((com.zenmerix.@async.RematchAcceptedRequest)value, dest);
			break;
			case 201 :
				Write((com.zenmerix.@async.RematchInvitationRequest)value, dest);
			break;
			case 202 :
				Write((com.zenmerix.@async.UserAgentRequest)value, dest);
			break;
			case 203 :
				Write((com.zenmerix.@async.LobbyContentRequest)value, dest);
			break;
			case 204 :
				Write((com.zenmerix.@async.HotswapTableRequest)value, dest);
			break;
			case 205 :
				Write((com.zenmerix.@async.KickRequest)value, dest);
			break;
			case 206 :
				Write((com.zenmerix.@async.RefreshRightsRequest)value, dest);
			break;
			case 207 :
				Write((com.zenmerix.@async.PlayerInfoChangedRequest)value, dest);
			break;
			case 208 :
				Write((com.zenmerix.@async.PingRequest)value, dest);
			break;
			case 209 :
				Write((com.zenmerix.@async.GameStatus)value, dest);
			break;
			case 210 :
				Write((com.zenmerix.@async.ErrorCode)value, dest);
			break;
			case 211 :
				Write((com.zenmerix.@async.PlayerSession)value, dest);
			break;
			case 212 :
				Write((com.zenmerix.@async.PartnerToken)value, dest);
			break;
			case 213 :
				Write((com.zenmerix.@async.Credentials)value, dest);
			break;
			case 214 :
				Write((com.zenmerix.@async.Address)value, dest);
			break;
			case 215 :
				Write((com.zenmerix.@async.EmbeddedPayload)value, dest);
			break;
			case 216 :
				Write((com.zenmerix.@async.ContactList)value, dest);
			break;
			case 217 :
				Write((com.zenmerix.@async.ContactLists)value, dest);
			break;
			case 218 :
				// SteamPlayer at 218 ends the classes grouped by namespace. Keys from 219 on name
				// abstractions and nested types.
				Write((com.zenmerix.@async.SteamPlayer)value, dest);
			break;
			case 219 :
				// Keys 219–223 write an object through the overload for IPlayerSeat, IMessage,
				// GameStateBase, IEvent or ITargetPlayerEvent instead of its concrete type's
				// overload. The object must implement or derive from that type or the cast throws,
				// and which overload runs depends only on the key passed.
				Write((RentaBex.WelviNor.Plugin.Domain.Players.IPlayerSeat)value, dest);
			break;
			case 220 :
				Write((RentaBex.WelviNor.Plugin.Domain.Message.IMessage)value, dest);
			break;
			case 221 :
				Write((RentaBex.WelviNor.Plugin.Domain.GameState.GameStateBase)value, dest);
			break;
			case 222 :
				Write((RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)value, dest);
			break;
			case 223 :
				Write((Assets.Code.Domain.Events.ITargetPlayerEvent)value, dest);
			break;
			case 224 :
				// Keys 224–249 are types nested in classes keyed earlier, in the same order as
				// their containing types. They start with GameRankingInfo (35), then Achievement
				// (38), AccessRights (41) and Devices (46), and continue through the async types
				// up to BuddyListRequest (187).
				Write((com.zenmerix.GameRankingInfo.RankingUpdateCondition)value, dest);
			break;
			case 225 :
				// Achievement.Type, Unicity and Status take keys 225–227. Other types named Type
				// are nested in Devices (229), TableRequest (246) and
				// AutomatchGameData.Requirement (258), so only the fully qualified name in each
				// cast tells them apart.
				Write((com.zenmerix.Achievement.Type)value, dest);
			break;
			case 226 :
				Write((com.zenmerix.Achievement.Unicity)value, dest);
			break;
			case 227 :
				Write((com.zenmerix.Achievement.Status)value, dest);
			break;
			case 228 :
				Write((com.zenmerix.AccessRights.Right)value, dest);
			break;
			case 229 :
				Write((com.zenmerix.game.push.Devices.Type)value, dest);
			break;
			case 230 :
				Write((com.zenmerix.@async.AutomatchGameData.OnlineFeature)value, dest);
			break;
			case 231 :
				Write((com.zenmerix.@async.AutomatchGameData.Requirement)value, dest);
			break;
			case 232 :
				Write((com.zenmerix.@async.AutomatchGameData.Property)value, dest);
			break;
			case 233 :
				Write((com.zenmerix.@async.StatusReport.PlayerClock)value, dest);
			break;
			case 234 :
				Write((com.zenmerix.@async.AsyncAuthRequest.UserAgent)value, dest);
			break;
			case 235 :
				Write((com.zenmerix.@async.AsyncConnectionErrorRequest.ConnectionError)value, dest);
			break;
			case 236 :
				Write((com.zenmerix.@async.PlayerTimeoutRequest.PlayerStatus)value, dest);
			break;
			case 237 :
				Write((com.zenmerix.@async.WaitingMessagesRequest.GameMessages)value, dest);
			break;
			case 238 :
				Write((com.zenmerix.@async.AsyncBuddyManagementRequest.Operation)value, dest);
			break;
			case 239 :
				Write((com.zenmerix.@async.LobbyJoinDeniedRequest.JoinError)value, dest);
			break;
			case 240 :
				Write((com.zenmerix.@async.AsyncIgnoreManagementRequest.Operation)value, dest);
			break;
			case 241 :
				Write((com.zenmerix.@async.GameObservedRequest.Status)value, dest);
			break;
			case 242 :
				Write((com.zenmerix.@async.GameNotification.Event)value, dest);
			break;
			case 243 :
				Write((com.zenmerix.@async.GameConfiguration.GameMode)value, dest);
			break;
			case 244 :
				Write((com.zenmerix.@async.GameConfiguration.Observers)value, dest);
			break;
			case 245 :
				Write((com.zenmerix.@async.InvitationDetails.Confirmation)value, dest);
			break;
			case 246 :
				Write((com.zenmerix.@async.TableRequest.Type)value, dest);
			break;
			case 247 :
				Write((com.zenmerix.@async.TableRequest.GameDetail)value, dest);
			break;
			case 248 :
				Write((com.zenmerix.@async.BuddyListRequest.Action)value, dest);
			break;
			case 249 :
				Write((com.zenmerix.@async.BuddyListRequest.Kind)value, dest);
			break;
			case 250 :
				// Keys 250–255 do not follow the containing-type order. They mix card, event and
				// Bang types: JailEvent.JailMovementType at 252 is nested in the event at key 11,
				// and CardZone and CardContext sit at 250 and 253.
				Write((Assets.Code.Domain.Cards.CardZone)value, dest);
			break;
			case 251 :
				Write((Assets.Code.Domain.Events.PlayerParameter)value, dest);
			break;
			case 252 :
				Write((Assets.Code.Domain.Events.JailEvent.JailMovementType)value, dest);
			break;
			case 253 :
				Write((Assets.Code.Domain.Cards.CardContext)value, dest);
			break;
			case 254 :
				Write((GameOverType)value, dest);
			break;
			case 255 :
				Write((RentaBex.Bang.Domain.BangMessageType)value, dest);
			break;
			case 256 :
				// Keys 256–258 also belong to AutomatchGameData but come after 230–232.
				// Requirement.Function and Requirement.Type are nested two levels deep, inside
				// Requirement at key 231.
				Write((com.zenmerix.@async.AutomatchGameData.Value)value, dest);
			break;
			case 257 :
				Write((com.zenmerix.@async.AutomatchGameData.Requirement.Function)value, dest);
			break;
			case 258 :
				Write((com.zenmerix.@async.AutomatchGameData.Requirement.Type)value, dest);
			break;
			case 259 :
				// PlayerType at 259 is the highest key. A negative key or one of 260 or above
				// matches no case, so a new type would take 260 and needs its own case here before
				// any of its objects are written.
				Write((Assets.Code.Domain.Player.PlayerType)value, dest);
			break;
		}
	}
}
