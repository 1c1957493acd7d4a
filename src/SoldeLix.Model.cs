/*
 * Serializes the game's messages, player seats and game state with protobuf-net through a
 * hand-written TypeModel, and hands every other contract to a separate runtime model. The static
 * constructor fills the type-to-key table that GetKeyImpl answers from, and sub-types share their
 * root's key. The dedicated Write and Read overloads handle the roots with inheritance: each
 * writes or reads the sub-type as a nested field, then the base's own fields. The generic Write<T>
 * and Read<T> cover the rest by round-tripping through a MemoryStream, and CopyFields moves the
 * raw fields between that stream and the caller's open sub-item. Enums travel as field 1 holding a
 * 64-bit varint.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

using ProtoBuf.Meta;

using com.zenmerix;
using com.zenmerix.game.push;
using com.zenmerix.@async;

using RentaBex.WelviNor.Plugin.Domain.Players;
using Assets.Code.Domain.Events;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using RentaBex.Bang.Domain;

using Assets.Code.Domain.Cards;

using IMessage = RentaBex.WelviNor.Plugin.Domain.Message.IMessage;
using PlayerType = Assets.Code.Domain.Player.PlayerType;

public sealed partial class SoldeLix : TypeModel
{
    /// <summary>
    /// Runs once, before any member of the class is used, so the table is complete before
    /// GetKeyImpl is first asked for a key.
    /// </summary>
    static SoldeLix()
    {
        // The capacity of 260 matches the 260 Add calls below, so the dictionary never grows.
        // Dictionary.Add throws on a duplicate type, which would fail the type initializer and
        // make every later use of this class throw.
        knownTypes = new Dictionary<Type, int>(260);
        // All three seat classes share 219, the key of IPlayerSeat further down, so protobuf-net
        // routes them through the IPlayerSeat root and its sub-type fields.
        knownTypes.Add(typeof(DistantPlayerSeat), 219);
        knownTypes.Add(typeof(LocalPlayerSeat), 219);
        knownTypes.Add(typeof(RobotPlayerSeat), 219);
        // BangMessage has the key of IMessage (220) and BangGameState the key of GameStateBase
        // (221), for the same root-sharing reason as the seats.
        knownTypes.Add(typeof(BangMessage), 220);
        knownTypes.Add(typeof(BangGameState), 221);
        // Every event class below shares 222, the key of IEvent, so each one is handled through
        // that interface's root entry.
        knownTypes.Add(typeof(DiscardCardsEvent), 222);
        knownTypes.Add(typeof(DrawCardEvent), 222);
        knownTypes.Add(typeof(DrawCardFromDiscardEvent), 222);
        knownTypes.Add(typeof(DrawForAllEvent), 222);
        knownTypes.Add(typeof(GameInitializationEvent), 222);
        knownTypes.Add(typeof(GiveCardEvent), 222);
        knownTypes.Add(typeof(JailEvent), 222);
        knownTypes.Add(typeof(PlayCardEvent), 222);
        knownTypes.Add(typeof(PlayCardOnPlayerEvent), 222);
        knownTypes.Add(typeof(PlayerChangeLife), 222);
        knownTypes.Add(typeof(PutCardInReserveEvent), 222);
        knownTypes.Add(typeof(StartOfTurnEvent), 222);
        knownTypes.Add(typeof(StealCardEvent), 222);
        knownTypes.Add(typeof(TurnEndedEvent), 222);
        knownTypes.Add(typeof(UseAbility), 222);
        knownTypes.Add(typeof(EndOfActionEvent), 222);
        knownTypes.Add(typeof(GameOverEvent), 222);
        knownTypes.Add(typeof(DrawCardSlotMachineEvent), 222);
        // From here on, each type that is its own root gets a distinct key. Adding a type means
        // giving it an unused key, or its root's key if it is a sub-type.
        knownTypes.Add(typeof(Player), 23);
        knownTypes.Add(typeof(GameData), 24);
        knownTypes.Add(typeof(PlayerPreferences), 25);
        knownTypes.Add(typeof(Table), 26);
        knownTypes.Add(typeof(Client), 27);
        knownTypes.Add(typeof(Buddy), 28);
        knownTypes.Add(typeof(BuddyList), 29);
        knownTypes.Add(typeof(Avatar), 30);
        knownTypes.Add(typeof(Rank), 31);
        knownTypes.Add(typeof(PlayerRankingUpdate), 32);
        knownTypes.Add(typeof(RankingUpdate), 33);
        knownTypes.Add(typeof(FinalScore), 34);
        knownTypes.Add(typeof(GameRankingInfo), 35);
        knownTypes.Add(typeof(GameOutcome), 36);
        knownTypes.Add(typeof(PlayerAchievement), 37);
        knownTypes.Add(typeof(Achievement), 38);
        knownTypes.Add(typeof(PlayerAchievementUpdate), 39);
        knownTypes.Add(typeof(AchievementUpdate), 40);
        knownTypes.Add(typeof(AccessRights), 41);
        knownTypes.Add(typeof(Invitation), 42);
        knownTypes.Add(typeof(RematchData), 43);
        knownTypes.Add(typeof(IGameDetails), 44);
        knownTypes.Add(typeof(IPlayer), 45);
        knownTypes.Add(typeof(Devices), 46);
        knownTypes.Add(typeof(Device), 47);
        knownTypes.Add(typeof(DeviceType), 48);
        knownTypes.Add(typeof(Notification), 49);
        knownTypes.Add(typeof(PushToDevice), 50);
        knownTypes.Add(typeof(Error), 51);
        knownTypes.Add(typeof(RegisterPushObject), 52);
        knownTypes.Add(typeof(PushObjectRegistration), 53);
        knownTypes.Add(typeof(UnregisterPushObject), 54);
        knownTypes.Add(typeof(PushObjectUnregistered), 55);
        knownTypes.Add(typeof(EnablePushNotification), 56);
        knownTypes.Add(typeof(PushRegistration), 57);
        knownTypes.Add(typeof(PushContext), 58);
        knownTypes.Add(typeof(SteamPushRegistration), 59);
        knownTypes.Add(typeof(SteamPushContext), 60);
        knownTypes.Add(typeof(TokenMessage), 61);
        knownTypes.Add(typeof(InvalidTokenMessage), 62);
        knownTypes.Add(typeof(TokenChangedMessage), 63);
        knownTypes.Add(typeof(Session), 64);
        knownTypes.Add(typeof(AutomatchGameData), 65);
        knownTypes.Add(typeof(StatusReport), 66);
        knownTypes.Add(typeof(NotificationData), 67);
        knownTypes.Add(typeof(AsyncBuddy), 68);
        knownTypes.Add(typeof(AsyncBuddyList), 69);
        knownTypes.Add(typeof(AsyncIgnore), 70);
        knownTypes.Add(typeof(AsyncIgnoreList), 71);
        knownTypes.Add(typeof(KarmaUpdate), 72);
        knownTypes.Add(typeof(Packet), 73);
        knownTypes.Add(typeof(AsyncAuthRequest), 74);
        knownTypes.Add(typeof(AsyncUnlinkDeviceRequest), 75);
        knownTypes.Add(typeof(AsyncDeviceUnlinkedRequest), 76);
        knownTypes.Add(typeof(AsyncConnectedRequest), 77);
        knownTypes.Add(typeof(AsyncConnectionErrorRequest), 78);
        knownTypes.Add(typeof(AsyncDisconnectRequest), 79);
        knownTypes.Add(typeof(EngageGameRequest), 80);
        knownTypes.Add(typeof(GameEngagedRequest), 81);
        knownTypes.Add(typeof(DisengageGameRequest), 82);
        knownTypes.Add(typeof(GameDisengagedRequest), 83);
        knownTypes.Add(typeof(GameCreatedRequest), 84);
        knownTypes.Add(typeof(EngageGameWithFriendsRequest), 85);
        knownTypes.Add(typeof(PlayerJoinedRequest), 86);
        knownTypes.Add(typeof(AskServerStatisticsRequest), 87);
        knownTypes.Add(typeof(ServerStatisticsRequest), 88);
        knownTypes.Add(typeof(EstimateGameEngagementDurationRequest), 89);
        knownTypes.Add(typeof(GameEngagementDurationEstimationRequest), 90);
        knownTypes.Add(typeof(ActionRequiredRequest), 91);
        knownTypes.Add(typeof(CommitActionRequest), 92);
        knownTypes.Add(typeof(ActionCommitedRequest), 93);
        knownTypes.Add(typeof(MulticastDataRequest), 94);
        knownTypes.Add(typeof(ClientDataRequest), 95);
        knownTypes.Add(typeof(MulticastChatRequest), 96);
        knownTypes.Add(typeof(ClientChatRequest), 97);
        knownTypes.Add(typeof(ClientChatBlockedRequest), 98);
        knownTypes.Add(typeof(GetChatHistoryRequest), 99);
        knownTypes.Add(typeof(ChatHistoryEntry), 100);
        knownTypes.Add(typeof(ClientChatHistoryRequest), 101);
        knownTypes.Add(typeof(PlayerTimeoutRequest), 102);
        knownTypes.Add(typeof(ErrorRequest), 103);
        knownTypes.Add(typeof(PlayerPresenceUpdateRequest), 104);
        knownTypes.Add(typeof(GameOverRequest), 105);
        knownTypes.Add(typeof(GameOutcomeRequest), 106);
        knownTypes.Add(typeof(GameOutcomeConfirmationRequest), 107);
        knownTypes.Add(typeof(GameAbortRequest), 108);
        knownTypes.Add(typeof(GameAbortedRequest), 109);
        knownTypes.Add(typeof(GameAbortedConfirmationRequest), 110);
        knownTypes.Add(typeof(GameForfeitRequest), 111);
        knownTypes.Add(typeof(GameForfeitedRequest), 112);
        knownTypes.Add(typeof(WaitingMessagesRequest), 113);
        knownTypes.Add(typeof(WhatsNewPussycatRequest), 114);
        knownTypes.Add(typeof(GameStatusReportRequest), 115);
        knownTypes.Add(typeof(AsyncBuddyListRequest), 116);
        knownTypes.Add(typeof(AsyncBuddyListContentRequest), 117);
        knownTypes.Add(typeof(AsyncBuddyPresencePartialUpdateRequest), 118);
        knownTypes.Add(typeof(AsyncBuddyManagementRequest), 119);
        knownTypes.Add(typeof(AsyncBuddyAddedRequest), 120);
        knownTypes.Add(typeof(AsyncBuddyRemovedRequest), 121);
        knownTypes.Add(typeof(SubscribePresenceServiceRequest), 122);
        knownTypes.Add(typeof(UnsubscribePresenceServiceRequest), 123);
        knownTypes.Add(typeof(RegisterPresenceRequest), 124);
        knownTypes.Add(typeof(UnregisterPresenceRequest), 125);
        knownTypes.Add(typeof(SwitchedToGameRequest), 126);
        knownTypes.Add(typeof(EnterLobbyRequest), 127);
        knownTypes.Add(typeof(LobbyEnteredRequest), 128);
        knownTypes.Add(typeof(ExitLobbyRequest), 129);
        knownTypes.Add(typeof(LobbyExitedRequest), 130);
        knownTypes.Add(typeof(LobbyPlayerListRequest), 131);
        knownTypes.Add(typeof(AskPlayerInfoRequest), 132);
        knownTypes.Add(typeof(LobbyPlayerInfoRequest), 133);
        knownTypes.Add(typeof(LobbyCreateGameRequest), 134);
        knownTypes.Add(typeof(LobbyGameCreatedRequest), 135);
        knownTypes.Add(typeof(LobbyGameListRequest), 136);
        knownTypes.Add(typeof(GameList), 137);
        knownTypes.Add(typeof(LobbyJoinGameRequest), 138);
        knownTypes.Add(typeof(LobbyNewPlayerRequest), 139);
        knownTypes.Add(typeof(LobbyJoinDeniedRequest), 140);
        knownTypes.Add(typeof(LobbyLeaveGameRequest), 141);
        knownTypes.Add(typeof(LobbyPlayerLeftGameRequest), 142);
        knownTypes.Add(typeof(PlayerReplacedRequest), 143);
        knownTypes.Add(typeof(LeaveSyncGameRequest), 144);
        knownTypes.Add(typeof(ResumeSyncGameRequest), 145);
        knownTypes.Add(typeof(AnswerInvitationRequest), 146);
        knownTypes.Add(typeof(InvitationAnsweredRequest), 147);
        knownTypes.Add(typeof(PauseClockRequest), 148);
        knownTypes.Add(typeof(ClockPausedRequest), 149);
        knownTypes.Add(typeof(ResumeClockRequest), 150);
        knownTypes.Add(typeof(ClockResumedRequest), 151);
        knownTypes.Add(typeof(GetClocksRequest), 152);
        knownTypes.Add(typeof(ClocksStatusRequest), 153);
        knownTypes.Add(typeof(AsyncIgnoreListRequest), 154);
        knownTypes.Add(typeof(AsyncIgnoreListContentRequest), 155);
        knownTypes.Add(typeof(AsyncIgnoreManagementRequest), 156);
        knownTypes.Add(typeof(AsyncIgnoreAddedRequest), 157);
        knownTypes.Add(typeof(AsyncIgnoreRemovedRequest), 158);
        knownTypes.Add(typeof(UserDataUpdateRequiredRequest), 159);
        knownTypes.Add(typeof(UpdateUserDataRequest), 160);
        knownTypes.Add(typeof(UserDataUpdatedRequest), 161);
        knownTypes.Add(typeof(SubscribeToObservableGameListRequest), 162);
        knownTypes.Add(typeof(SubscribedToObservableGameListRequest), 163);
        knownTypes.Add(typeof(ObservableGameListRequest), 164);
        knownTypes.Add(typeof(StartObserveGameRequest), 165);
        knownTypes.Add(typeof(StopObserveGameRequest), 166);
        knownTypes.Add(typeof(GameObservedRequest), 167);
        knownTypes.Add(typeof(GameNotification), 168);
        knownTypes.Add(typeof(SmallPlayer), 169);
        knownTypes.Add(typeof(GameDetails), 170);
        knownTypes.Add(typeof(GameConfiguration), 171);
        knownTypes.Add(typeof(GameClock), 172);
        knownTypes.Add(typeof(InvitationDetails), 173);
        knownTypes.Add(typeof(PlayerPregameData), 174);
        knownTypes.Add(typeof(Message), 175);
        knownTypes.Add(typeof(TableRequest), 176);
        knownTypes.Add(typeof(ChatRequest), 177);
        knownTypes.Add(typeof(AuthRequest), 178);
        knownTypes.Add(typeof(DisconnectRequest), 179);
        knownTypes.Add(typeof(TableListRequest), 180);
        knownTypes.Add(typeof(LurkRequest), 181);
        knownTypes.Add(typeof(PlayerInfoRequest), 182);
        knownTypes.Add(typeof(FindInfoRequest), 183);
        knownTypes.Add(typeof(StartGameRequest), 184);
        knownTypes.Add(typeof(CompressedTableList), 185);
        knownTypes.Add(typeof(CompressedTableListRequest), 186);
        knownTypes.Add(typeof(BuddyListRequest), 187);
        knownTypes.Add(typeof(YourTurnRequest), 188);
        knownTypes.Add(typeof(OKRequest), 189);
        knownTypes.Add(typeof(EndMatchRequest), 190);
        knownTypes.Add(typeof(NewPlayerRequest), 191);
        knownTypes.Add(typeof(LeaveGameRequest), 192);
        knownTypes.Add(typeof(ChangeVisibilityRequest), 193);
        knownTypes.Add(typeof(InitiateInvitationRequest), 194);
        knownTypes.Add(typeof(InvitationRequest), 195);
        knownTypes.Add(typeof(InvitationCancelledRequest), 196);
        knownTypes.Add(typeof(InvitationDeniedRequest), 197);
        knownTypes.Add(typeof(InvitationAcceptedRequest), 198);
        knownTypes.Add(typeof(RematchAcceptRequest), 199);
        knownTypes.Add(typeof(RematchAcceptedRequest), 200);
        knownTypes.Add(typeof(RematchInvitationRequest), 201);
        knownTypes.Add(typeof(UserAgentRequest), 202);
        knownTypes.Add(typeof(LobbyContentRequest), 203);
        knownTypes.Add(typeof(HotswapTableRequest), 204);
        knownTypes.Add(typeof(KickRequest), 205);
        knownTypes.Add(typeof(RefreshRightsRequest), 206);
        knownTypes.Add(typeof(PlayerInfoChangedRequest), 207);
        knownTypes.Add(typeof(PingRequest), 208);
        knownTypes.Add(typeof(GameStatus), 209);
        knownTypes.Add(typeof(ErrorCode), 210);
        knownTypes.Add(typeof(PlayerSession), 211);
        knownTypes.Add(typeof(PartnerToken), 212);
        knownTypes.Add(typeof(Credentials), 213);
        knownTypes.Add(typeof(Address), 214);
        knownTypes.Add(typeof(EmbeddedPayload), 215);
        knownTypes.Add(typeof(ContactList), 216);
        knownTypes.Add(typeof(ContactLists), 217);
        knownTypes.Add(typeof(SteamPlayer), 218);
        // These are the root entries that the sub-type lines above point back to, so their keys
        // must not change without changing every sub-type that shares them.
        knownTypes.Add(typeof(IPlayerSeat), 219);
        knownTypes.Add(typeof(IMessage), 220);
        knownTypes.Add(typeof(GameStateBase), 221);
        knownTypes.Add(typeof(IEvent), 222);
        knownTypes.Add(typeof(ITargetPlayerEvent), 223);
        // Nested enums get keys of their own, from 224 up. Their values go through the enum
        // readers and the enum branch of Write<T>.
        knownTypes.Add(typeof(GameRankingInfo.RankingUpdateCondition), 224);
        knownTypes.Add(typeof(Achievement.Type), 225);
        knownTypes.Add(typeof(Achievement.Unicity), 226);
        knownTypes.Add(typeof(Achievement.Status), 227);
        knownTypes.Add(typeof(AccessRights.Right), 228);
        knownTypes.Add(typeof(Devices.Type), 229);
        knownTypes.Add(typeof(AutomatchGameData.OnlineFeature), 230);
        knownTypes.Add(typeof(AutomatchGameData.Requirement), 231);
        knownTypes.Add(typeof(AutomatchGameData.Property), 232);
        knownTypes.Add(typeof(StatusReport.PlayerClock), 233);
        knownTypes.Add(typeof(AsyncAuthRequest.UserAgent), 234);
        knownTypes.Add(typeof(AsyncConnectionErrorRequest.ConnectionError), 235);
        knownTypes.Add(typeof(PlayerTimeoutRequest.PlayerStatus), 236);
        knownTypes.Add(typeof(WaitingMessagesRequest.GameMessages), 237);
        knownTypes.Add(typeof(AsyncBuddyManagementRequest.Operation), 238);
        knownTypes.Add(typeof(LobbyJoinDeniedRequest.JoinError), 239);
        knownTypes.Add(typeof(AsyncIgnoreManagementRequest.Operation), 240);
        knownTypes.Add(typeof(GameObservedRequest.Status), 241);
        knownTypes.Add(typeof(GameNotification.Event), 242);
        knownTypes.Add(typeof(GameConfiguration.GameMode), 243);
        knownTypes.Add(typeof(GameConfiguration.Observers), 244);
        knownTypes.Add(typeof(InvitationDetails.Confirmation), 245);
        knownTypes.Add(typeof(TableRequest.Type), 246);
        knownTypes.Add(typeof(TableRequest.GameDetail), 247);
        knownTypes.Add(typeof(BuddyListRequest.Action), 248);
        knownTypes.Add(typeof(BuddyListRequest.Kind), 249);
        knownTypes.Add(typeof(CardZone), 250);
        knownTypes.Add(typeof(PlayerParameter), 251);
        knownTypes.Add(typeof(JailEvent.JailMovementType), 252);
        knownTypes.Add(typeof(CardContext), 253);
        knownTypes.Add(typeof(GameOverType), 254);
        knownTypes.Add(typeof(BangMessageType), 255);
        knownTypes.Add(typeof(AutomatchGameData.Value), 256);
        knownTypes.Add(typeof(AutomatchGameData.Requirement.Function), 257);
        knownTypes.Add(typeof(AutomatchGameData.Requirement.Type), 258);
        knownTypes.Add(typeof(PlayerType), 259);

    }
}

// The rest of the precompiled model: its type table, the readers and writers of the game's root types
// (the seats, the messages, the game state), the enum readers, and one generic Read/Write pair that hands
// every other contract (the server's protocol classes, the seats' and players' own fields) to protobuf-net's
// runtime model, which reads their [ProtoMember]s the way this model's own code would have.
#pragma warning disable 1591, 0612, 3021
public sealed partial class SoldeLix : TypeModel
{
    /// <summary>Each contract type and its key; a sub-type has the key of the root of its hierarchy, as protobuf-net's GetKey gives.</summary>
    private static readonly Dictionary<Type, int> knownTypes;

    /// <summary>
    /// One shared runtime model, built from the types' attributes. It is used by every generic Read
    /// and Write call, and it is separate from this precompiled model.
    /// </summary>
    private static readonly RuntimeTypeModel runtimeModel = RuntimeTypeModel.Create();

    /// <summary>
    /// protobuf-net calls this to map a type to its key. An unlisted type gets -1, which
    /// protobuf-net treats as a type the model does not know.
    /// </summary>
    protected override int GetKeyImpl(Type key)
    {
        // Filled by TryGetValue. When the type is missing, the ternary discards it and returns -1.
        int value;
        return knownTypes.TryGetValue(key, out value) ? value : -1;
    }

    // ---- GameStateBase (key 221): BangGameState is its sub-type 10 ----

    private static void Write(GameStateBase value, ProtoWriter dest)
    {
        // The sub-type goes first, as field 10 wrapping BangGameState's own fields, and the base
        // fields 1 and 2 follow at this outer level. A reader expecting this layout finds the
        // sub-type before the shared data.
        BangGameState bangGameState = value as BangGameState;
        if (bangGameState != null)
        {
            // Length-delimited header: the nested fields are framed by the sub-item that
            // StartSubItem opens and EndSubItem closes.
            ProtoWriter.WriteFieldHeader(10, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(null, dest);
            // No overload here takes BangGameState, so this call reaches the generic Write<T>.
            // That method serializes through the runtime model and copies the fields inside the
            // sub-item that is already open.
            Write(bangGameState, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        else if (value.GetType() != typeof(GameStateBase))
        {
            // A plain GameStateBase writes only the base fields. Any other derived type throws
            // rather than losing its extra fields.
            ThrowUnexpectedSubtype(typeof(GameStateBase), value.GetType());
        }
        // A null list writes nothing, and so does an empty one, because the loop never runs.
        List<IEvent> events = value.Events;
        if (events != null)
        {
            foreach (IEvent item in events)
            {
                // Each event is its own field-1 entry, a length-delimited sub-message, rather than
                // one packed block. Events with [3 items] give three field-1 records in list
                // order.
                ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
                // This call passes the item itself, while the sub-type header above passes null.
                // With the object in hand, protobuf-net can watch for an object nested inside
                // itself.
                SubItemToken token = ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoWriter.EndSubItem(token, dest);
            }
        }
        List<int> nextPlayers = value.NextPlayers;
        if (nextPlayers != null)
        {
            foreach (int item in nextPlayers)
            {
                // Unpacked: each entry carries its own header. For example, NextPlayers [2, 0]
                // becomes field 2 = 2 and then field 2 = 0, and zero values are still written.
                ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
                ProtoWriter.WriteInt32(item, dest);
            }
        }
    }

    // ---- IMessage (key 220): BangMessage is its sub-type 1 ----

    private static void Write(IMessage value, ProtoWriter dest)
    {
        // BangMessage is the only sub-type written. Its fields sit inside field 1, and IMessage
        // adds no fields of its own, so the method returns right after.
        BangMessage bangMessage = value as BangMessage;
        if (bangMessage != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(null, dest);
            Write(bangMessage, dest);
            ProtoWriter.EndSubItem(token, dest);
            return;
        }
        // GetType never returns an interface type, so any IMessage implementation other than
        // BangMessage reaches the throw.
        if (value.GetType() != typeof(IMessage))
        {
            ThrowUnexpectedSubtype(typeof(IMessage), value.GetType());
        }
    }

    /// <summary>
    /// Rebuilds an IMessage. Field 1 selects BangMessage, and any other field number is skipped,
    /// but only once an instance exists.
    /// </summary>
    private static IMessage Read(IMessage value, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            if (num == 1)
            {
                // An existing object of the wrong concrete type is carried into a fresh
                // BangMessage through ProtoReader.Merge, which copies its data across. NoteObject
                // registers the new object first, so reference tracking sees it.
                if (value != null && !(value is BangMessage))
                {
                    BangMessage created = new BangMessage();
                    ProtoReader.NoteObject(created, source);
                    value = (IMessage)ProtoReader.Merge(source, value, created);
                }
                SubItemToken token = ProtoReader.StartSubItem(source);
                // When value is null, the cast passes null, and the BangMessage reader creates the
                // instance as soon as it meets a field.
                value = Read((BangMessage)value, source);
                ProtoReader.EndSubItem(token, source);
                continue;
            }
            // IMessage cannot be created directly, so an unknown field arriving before field 1
            // with no instance supplied throws.
            if (value == null) ThrowCannotCreateInstance(typeof(IMessage));
            source.SkipField();
        }
        // An empty or sub-type-less payload with no existing value throws rather than returning
        // null.
        if (value == null) ThrowCannotCreateInstance(typeof(IMessage));
        return value;
    }

    // ---- BangMessage (key 3) ----

    private static void Write(BangMessage value, ProtoWriter dest)
    {
        // Only an exact BangMessage is written. A derived class throws here instead of being
        // written without its extra fields.
        if (value.GetType() != typeof(BangMessage)) ThrowUnexpectedSubtype(typeof(BangMessage), value.GetType());
        BangGameState gameState = value.GameState;
        if (gameState != null)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            SubItemToken token = ProtoWriter.StartSubItem(gameState, dest);
            // The cast to GameStateBase selects the dedicated overload above, so the state is
            // written with its sub-type field 10 and the base fields.
            Write((GameStateBase)gameState, dest);
            ProtoWriter.EndSubItem(token, dest);
        }
        // Default values are left out. An enum at its default, or a player id of 0, writes no
        // field, and reading leaves that property as the constructor set it.
        if (value.MessageType != default(BangMessageType))
        {
            ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
            ProtoWriter.WriteInt32((int)value.MessageType, dest);
        }
        if (value.LocalPlayerId != 0)
        {
            ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
            ProtoWriter.WriteInt32(value.LocalPlayerId, dest);
        }
        if (value.TargetPlayerId != 0)
        {
            ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
            ProtoWriter.WriteInt32(value.TargetPlayerId, dest);
        }
        int[] messageData = value.MessageData;
        if (messageData != null)
        {
            // MessageData is written unpacked, one header per element. For example, [4, 9] becomes
            // two field-5 records. The reader below accepts both this form and the packed form.
            foreach (int item in messageData)
            {
                ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
                ProtoWriter.WriteInt32(item, dest);
            }
        }
    }

    /// <summary>
    /// Reads BangMessage fields up to the end of the current sub-item or stream, merging them into
    /// value, or into an instance created on demand.
    /// </summary>
    private static BangMessage Read(BangMessage value, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            // The instance is created only when the first field arrives, and NoteObject registers
            // it right away so reference tracking can resolve later references to it.
            if (value == null)
            {
                value = new BangMessage();
                ProtoReader.NoteObject(value, source);
            }
            switch (num)
            {
                case 1:
                {
                    SubItemToken token = ProtoReader.StartSubItem(source);
                    // The current state is passed in, so a repeated field 1 merges into the
                    // existing state instead of replacing it. The result is cast back to
                    // BangGameState before it is stored.
                    GameStateBase gameState = Read((GameStateBase)value.GameState, source);
                    ProtoReader.EndSubItem(token, source);
                    value.GameState = (BangGameState)gameState;
                    continue;
                }
                case 2:
                    // The int read from the wire is cast to the enum without a range check, so an
                    // unknown number is kept as that number.
                    value.MessageType = (BangMessageType)source.ReadInt32();
                    continue;
                case 3:
                    value.LocalPlayerId = source.ReadInt32();
                    continue;
                case 4:
                    value.TargetPlayerId = source.ReadInt32();
                    continue;
                case 5:
                {
                    List<int> list = new List<int>();
                    // Unpacked form: this reads the current value, then keeps taking further
                    // field-5 headers as long as they directly follow. TryReadFieldHeader consumes
                    // a header only when it matches.
                    if (source.WireType != WireType.String)
                    {
                        int field = source.FieldNumber;
                        do
                        {
                            list.Add(source.ReadInt32());
                        } while (source.TryReadFieldHeader(field));
                    }
                    else
                    {
                        // Packed form: one length-delimited block of varints, read until the
                        // sub-item has no more data.
                        SubItemToken token = ProtoReader.StartSubItem(source);
                        while (ProtoReader.HasSubValue(WireType.Variant, source))
                        {
                            list.Add(source.ReadInt32());
                        }
                        ProtoReader.EndSubItem(token, source);
                    }
                    // Protobuf merge rules append repeated values, so values read earlier are put
                    // in front. For example, existing [7] plus a run of 1, 2 gives [7, 1, 2], and
                    // several separate field-5 runs concatenate in wire order.
                    if (value.MessageData != null)
                    {
                        list.InsertRange(0, value.MessageData);
                    }
                    value.MessageData = list.ToArray();
                    continue;
                }
            }
            // Fields 1 to 5 continue the loop before reaching this line, so only unknown field
            // numbers are skipped.
            source.SkipField();
        }
        // An empty payload still returns a default BangMessage, unlike the interface readers,
        // which throw.
        if (value == null)
        {
            value = new BangMessage();
            ProtoReader.NoteObject(value, source);
        }
        return value;
    }

    // ---- IPlayerSeat (key 219): DistantPlayerSeat 1, LocalPlayerSeat 2, RobotPlayerSeat 3 ----

    private static void Write(IPlayerSeat value, ProtoWriter dest)
    {
        // The sub-type field number follows the order of the tests, 1 for distant, 2 for local and
        // 3 for robot, and it must match the case numbers in Read(IPlayerSeat).
        int field;
        if (value is DistantPlayerSeat) field = 1;
        else if (value is LocalPlayerSeat) field = 2;
        else if (value is RobotPlayerSeat) field = 3;
        else
        {
            // An object's runtime type is never the interface itself, so any other seat
            // implementation throws, and nothing is written.
            if (value.GetType() != typeof(IPlayerSeat)) ThrowUnexpectedSubtype(typeof(IPlayerSeat), value.GetType());
            return;
        }
        ProtoWriter.WriteFieldHeader(field, WireType.String, dest);
        // The seat's fields go inside this one sub-item. Each cast below reaches the generic
        // Write<T>, which copies the runtime model's output into it.
        SubItemToken token = ProtoWriter.StartSubItem(null, dest);
        if (field == 1) Write((DistantPlayerSeat)value, dest);
        else if (field == 2) Write((LocalPlayerSeat)value, dest);
        else Write((RobotPlayerSeat)value, dest);
        ProtoWriter.EndSubItem(token, dest);
    }

    /// <summary>
    /// Mirrors the writer: field 1, 2 or 3 picks the seat class, and the fields inside are read by
    /// the generic Read&lt;T&gt;.
    /// </summary>
    private static IPlayerSeat Read(IPlayerSeat value, ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            SubItemToken token;
            switch (num)
            {
                case 1:
                    // When the existing object is a different seat class, its data is merged into
                    // a new instance of the class the wire names, and the result replaces value.
                    if (value != null && !(value is DistantPlayerSeat))
                    {
                        DistantPlayerSeat created = new DistantPlayerSeat();
                        ProtoReader.NoteObject(created, source);
                        value = (IPlayerSeat)ProtoReader.Merge(source, value, created);
                    }
                    token = ProtoReader.StartSubItem(source);
                    // If value is null, the generic Read<T> deserializes with T itself, so the
                    // runtime model creates the seat. Otherwise it uses the runtime type of the
                    // existing object.
                    value = Read((DistantPlayerSeat)value, source);
                    ProtoReader.EndSubItem(token, source);
                    continue;
                case 2:
                    if (value != null && !(value is LocalPlayerSeat))
                    {
                        // LocalPlayerSeat and RobotPlayerSeat are built through a two-argument
                        // constructor, and the merge then fills their state from the old object.
                        LocalPlayerSeat created = new LocalPlayerSeat(0, null);
                        ProtoReader.NoteObject(created, source);
                        value = (IPlayerSeat)ProtoReader.Merge(source, value, created);
                    }
                    token = ProtoReader.StartSubItem(source);
                    value = Read((LocalPlayerSeat)value, source);
                    ProtoReader.EndSubItem(token, source);
                    continue;
                case 3:
                    if (value != null && !(value is RobotPlayerSeat))
                    {
                        RobotPlayerSeat created = new RobotPlayerSeat(0, null);
                        ProtoReader.NoteObject(created, source);
                        value = (IPlayerSeat)ProtoReader.Merge(source, value, created);
                    }
                    token = ProtoReader.StartSubItem(source);
                    value = Read((RobotPlayerSeat)value, source);
                    ProtoReader.EndSubItem(token, source);
                    continue;
            }
            // Unknown field numbers are skipped, but only if an instance exists. Without one, an
            // interface cannot be created, so the reader throws.
            if (value == null) ThrowCannotCreateInstance(typeof(IPlayerSeat));
            source.SkipField();
        }
        // An empty payload with no supplied seat throws, the same as for IMessage.
        if (value == null) ThrowCannotCreateInstance(typeof(IPlayerSeat));
        return value;
    }

    // ---- The enums (keys 209 to 259): a root enum is field 1 (written here, its header read by protobuf-net) ----

    private static object ReadGameStatus(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.GameStatus), value, source); }
    /// <summary>
    /// Each reader below passes its enum type to ReadEnum and ignores value. The field header has
    /// already been consumed by protobuf-net, so only the varint remains.
    /// </summary>
    private static object ReadErrorCode(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.ErrorCode), value, source); }
    private static object ReadRankingUpdateCondition(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.GameRankingInfo.RankingUpdateCondition), value, source); }
    private static object ReadAchievementType(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.Achievement.Type), value, source); }
    private static object ReadAchievementUnicity(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.Achievement.Unicity), value, source); }
    private static object ReadAchievementStatus(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.Achievement.Status), value, source); }
    private static object ReadDevicesType(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.game.push.Devices.Type), value, source); }
    private static object ReadConnectionError(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.AsyncConnectionErrorRequest.ConnectionError), value, source); }
    private static object ReadPlayerStatus(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.PlayerTimeoutRequest.PlayerStatus), value, source); }
    private static object ReadBuddyOperation(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.AsyncBuddyManagementRequest.Operation), value, source); }
    private static object ReadJoinError(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.LobbyJoinDeniedRequest.JoinError), value, source); }
    private static object ReadIgnoreOperation(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.AsyncIgnoreManagementRequest.Operation), value, source); }
    private static object ReadGameObservedStatus(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.GameObservedRequest.Status), value, source); }
    private static object ReadGameNotificationEvent(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.GameNotification.Event), value, source); }
    private static object ReadGameMode(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.GameConfiguration.GameMode), value, source); }
    private static object ReadObservers(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.GameConfiguration.Observers), value, source); }
    private static object ReadTableRequestType(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.TableRequest.Type), value, source); }
    private static object ReadBuddyListAction(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.BuddyListRequest.Action), value, source); }
    private static object ReadBuddyListKind(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.BuddyListRequest.Kind), value, source); }
    /// <summary>
    /// Card, event, message and player enums follow the same pattern, and each must name the exact
    /// enum type, because Enum.ToObject builds a value of that type.
    /// </summary>
    private static object ReadCardZone(object value, ProtoReader source) { return ReadEnum(typeof(Assets.Code.Domain.Cards.CardZone), value, source); }
    private static object ReadJailMovementType(object value, ProtoReader source) { return ReadEnum(typeof(Assets.Code.Domain.Events.JailEvent.JailMovementType), value, source); }
    private static object ReadCardContext(object value, ProtoReader source) { return ReadEnum(typeof(Assets.Code.Domain.Cards.CardContext), value, source); }
    private static object ReadGameOverType(object value, ProtoReader source) { return ReadEnum(typeof(GameOverType), value, source); }
    private static object ReadBangMessageType(object value, ProtoReader source) { return ReadEnum(typeof(BangMessageType), value, source); }
    private static object ReadRequirementFunction(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.AutomatchGameData.Requirement.Function), value, source); }
    private static object ReadRequirementType(object value, ProtoReader source) { return ReadEnum(typeof(com.zenmerix.async.AutomatchGameData.Requirement.Type), value, source); }
    private static object ReadPlayerType(object value, ProtoReader source) { return ReadEnum(typeof(Assets.Code.Domain.Player.PlayerType), value, source); }

    /// <summary>An enum's value: protobuf-net has already read the field header (1) when it asks the model for it.</summary>
    private static object ReadEnum(Type enumType, object value, ProtoReader source)
    {
        // Reading 64 bits matches the WriteInt64 in Write<T>, so negative values, which travel as
        // ten-byte varints, and long-based enums round-trip. Enum.ToObject does not check that the
        // number is a defined member.
        return Enum.ToObject(enumType, source.ReadInt64());
    }

    // ---- Every other type: its fields, by protobuf-net's runtime model ----

    /// <summary>Writes the fields of <paramref name="value"/> (or, for an enum, field 1) at the writer's place.</summary>
    private static void Write<T>(T value, ProtoWriter dest)
    {
        // An enum written through this path becomes field 1 as a varint. For example, a member
        // with value 3 becomes header field 1, wire type varint, then 3.
        if (typeof(T).IsEnum)
        {
            ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
            // Convert.ToInt64 takes the enum's underlying numeric value, whatever its underlying
            // integer type.
            ProtoWriter.WriteInt64(Convert.ToInt64(value), dest);
            return;
        }
        // A top-level Serialize writes the fields without an outer length prefix. Re-reading that
        // stream from the start and copying its fields places them directly inside whatever
        // sub-item dest currently has open.
        using (MemoryStream stream = new MemoryStream())
        {
            runtimeModel.Serialize(stream, value);
            // The position must be rewound, or the reader would start at the end and copy nothing.
            stream.Position = 0;
            using (ProtoReader reader = ProtoReader.Create(stream, null, null))
            {
                CopyFields(reader, dest);
            }
        }
    }

    /// <summary>Reads the fields left at the reader's place (up to the end of its sub-item) into <paramref name="value"/>, or a new T.</summary>
    private static T Read<T>(T value, ProtoReader source)
    {
        if (typeof(T).IsEnum)
        {
            return (T)ReadEnum(typeof(T), value, source);
        }
        // The reverse of Write<T>: the fields left in the caller's sub-item are copied into a
        // standalone stream, which the runtime model then deserializes as a top-level message.
        using (MemoryStream stream = new MemoryStream())
        {
            using (ProtoWriter writer = ProtoWriter.Create(stream, null, null))
            {
                CopyFields(source, writer);
                // Closing the writer flushes its buffered bytes into the stream before it is
                // rewound. Without this, the model could read an incomplete message.
                writer.Close();
            }
            stream.Position = 0;
            // Using the runtime type of the existing object keeps a derived instance's own fields.
            // When value is non-null, Deserialize merges into it instead of creating a new object.
            Type type = value != null ? value.GetType() : typeof(T);
            return (T)runtimeModel.Deserialize(stream, value, type);
        }
    }

    /// <summary>Copies each field as it is on the wire, up to the end of the reader's current (sub-)item.</summary>
    private static void CopyFields(ProtoReader source, ProtoWriter dest)
    {
        // ReadFieldHeader returns 0 at the end of the stream or the current sub-item, so the copy
        // stops exactly at the caller's boundary.
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            WireType wireType = source.WireType;
            switch (wireType)
            {
                // A varint is read and rewritten as a full unsigned 64-bit value, so all of its
                // bits survive, including the long encoding of negative numbers.
                case WireType.Variant:
                    ProtoWriter.WriteFieldHeader(num, wireType, dest);
                    ProtoWriter.WriteUInt64(source.ReadUInt64(), dest);
                    break;
                // Under the Fixed64 wire type, these calls move eight raw bytes, and the value is
                // kept bit for bit.
                case WireType.Fixed64:
                    ProtoWriter.WriteFieldHeader(num, wireType, dest);
                    ProtoWriter.WriteUInt64(source.ReadUInt64(), dest);
                    break;
                case WireType.Fixed32:
                    ProtoWriter.WriteFieldHeader(num, wireType, dest);
                    ProtoWriter.WriteUInt32(source.ReadUInt32(), dest);
                    break;
                // AppendBytes with null reads the whole length-delimited payload into a new array,
                // and WriteBytes writes it back with a fresh length prefix. Nested messages inside
                // it are copied as opaque bytes.
                case WireType.String:
                    ProtoWriter.WriteFieldHeader(num, wireType, dest);
                    ProtoWriter.WriteBytes(ProtoReader.AppendBytes(null, source), dest);
                    break;
                // A group has no length prefix, so its contents are copied recursively between
                // matching start and end markers, and the nested tokens are closed in reverse
                // order of opening.
                case WireType.StartGroup:
                {
                    ProtoWriter.WriteFieldHeader(num, wireType, dest);
                    SubItemToken readToken = ProtoReader.StartSubItem(source);
                    SubItemToken writeToken = ProtoWriter.StartSubItem(null, dest);
                    CopyFields(source, dest);
                    ProtoWriter.EndSubItem(writeToken, dest);
                    ProtoReader.EndSubItem(readToken, source);
                    break;
                }
                // Any other wire type is skipped, so it does not appear in the copy.
                default:
                    source.SkipField();
                    break;
            }
        }
    }
}
#pragma warning restore 1591, 0612, 3021
