	/*
	 * Reads and writes protobuf wire data for a polymorphic game event, a game-state record and
	 * one event class, using protobuf-net's ProtoReader and ProtoWriter calls directly. Reading an
	 * event loops over field headers, and the field number picks the concrete event class whose
	 * nested sub-message is passed to that class's own Read overload. The Write methods emit only
	 * fields whose values differ from the type default. The Read methods accept fields in any
	 * order and create the target object only when they need one.
	 */
	using System;
using ProtoBuf;
using ProtoBuf.Meta;

public sealed partial class SoldeLix : TypeModel
{

/// <summary>
/// Returns the event described by the stream, starting from value, which may be null or an instance
/// already built from earlier data. Each recognised field number stands for one event class, and
/// the class's payload sits inside that field as a nested message: field 1 is DiscardCardsEvent,
/// field 9 is PlayCardEvent and field 19 is DrawCardSlotMachineEvent.
/// </summary>
static RentaBex.WelviNor.Plugin.Domain.GameState.IEvent Read(RentaBex.WelviNor.Plugin.Domain.GameState.IEvent value, ProtoReader source)
{
int num;
// ReadFieldHeader returns 0 at the end of the current message or sub-message, which ends the loop.
while((num = source.ReadFieldHeader()) > 0)
{
ProtoBuf.SubItemToken subToken;
switch(num)
{
case 1:
// If an instance of a different event class already exists, for example when field 2 arrived and
// then field 1, a new instance of this class is created. The old instance is passed with it to
// ProtoReader.Merge, and the result replaces value so the cast below succeeds. A null value skips
// this step and is passed on as null.
if(value != null && !(value is Assets.Code.Domain.Events.DiscardCardsEvent))
{
var created1 = new Assets.Code.Domain.Events.DiscardCardsEvent();
// Registers the new object with the reader before it is filled, so references the reader tracks
// can resolve to it.
ProtoReader.NoteObject(created1, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created1);
}
var tmp1 = (Assets.Code.Domain.Events.DiscardCardsEvent)value;
// StartSubItem limits the reader to this field's length-delimited payload, so the nested Read
// stops at the payload's end instead of consuming the outer message. The token must be handed back
// to EndSubItem afterwards.
subToken = ProtoReader.StartSubItem(source);
// The overload for the concrete class fills the instance it is given, and its return value becomes
// the event this method hands back.
value = Read(tmp1, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 2:
if(value != null && !(value is Assets.Code.Domain.Events.DrawCardEvent))
{
var created2 = new Assets.Code.Domain.Events.DrawCardEvent();
ProtoReader.NoteObject(created2, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created2);
}
var tmp2 = (Assets.Code.Domain.Events.DrawCardEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp2, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 3:
if(value != null && !(value is Assets.Code.Domain.Events.DrawCardFromDiscardEvent))
{
var created3 = new Assets.Code.Domain.Events.DrawCardFromDiscardEvent();
ProtoReader.NoteObject(created3, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created3);
}
var tmp3 = (Assets.Code.Domain.Events.DrawCardFromDiscardEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp3, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 4:
if(value != null && !(value is Assets.Code.Domain.Events.DrawForAllEvent))
{
var created4 = new Assets.Code.Domain.Events.DrawForAllEvent();
ProtoReader.NoteObject(created4, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created4);
}
var tmp4 = (Assets.Code.Domain.Events.DrawForAllEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp4, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 5:
if(value != null && !(value is Assets.Code.Domain.Events.GameInitializationEvent))
{
var created5 = new Assets.Code.Domain.Events.GameInitializationEvent();
ProtoReader.NoteObject(created5, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created5);
}
var tmp5 = (Assets.Code.Domain.Events.GameInitializationEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp5, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 6:
if(value != null && !(value is Assets.Code.Domain.Events.GiveCardEvent))
{
var created6 = new Assets.Code.Domain.Events.GiveCardEvent();
ProtoReader.NoteObject(created6, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created6);
}
var tmp6 = (Assets.Code.Domain.Events.GiveCardEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp6, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 8:
if(value != null && !(value is Assets.Code.Domain.Events.JailEvent))
{
var created7 = new Assets.Code.Domain.Events.JailEvent();
ProtoReader.NoteObject(created7, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created7);
}
var tmp7 = (Assets.Code.Domain.Events.JailEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp7, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 9:
if(value != null && !(value is Assets.Code.Domain.Events.PlayCardEvent))
{
var created8 = new Assets.Code.Domain.Events.PlayCardEvent();
ProtoReader.NoteObject(created8, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created8);
}
var tmp8 = (Assets.Code.Domain.Events.PlayCardEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp8, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 11:
if(value != null && !(value is Assets.Code.Domain.Events.PlayerChangeLife))
{
var created9 = new Assets.Code.Domain.Events.PlayerChangeLife();
ProtoReader.NoteObject(created9, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created9);
}
var tmp9 = (Assets.Code.Domain.Events.PlayerChangeLife)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp9, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 12:
if(value != null && !(value is Assets.Code.Domain.Events.PutCardInReserveEvent))
{
var created10 = new Assets.Code.Domain.Events.PutCardInReserveEvent();
ProtoReader.NoteObject(created10, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created10);
}
var tmp10 = (Assets.Code.Domain.Events.PutCardInReserveEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp10, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 13:
if(value != null && !(value is Assets.Code.Domain.Events.StartOfTurnEvent))
{
var created11 = new Assets.Code.Domain.Events.StartOfTurnEvent();
ProtoReader.NoteObject(created11, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created11);
}
var tmp11 = (Assets.Code.Domain.Events.StartOfTurnEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp11, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 14:
if(value != null && !(value is Assets.Code.Domain.Events.StealCardEvent))
{
var created12 = new Assets.Code.Domain.Events.StealCardEvent();
ProtoReader.NoteObject(created12, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created12);
}
var tmp12 = (Assets.Code.Domain.Events.StealCardEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp12, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 15:
if(value != null && !(value is Assets.Code.Domain.Events.TurnEndedEvent))
{
var created13 = new Assets.Code.Domain.Events.TurnEndedEvent();
ProtoReader.NoteObject(created13, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created13);
}
var tmp13 = (Assets.Code.Domain.Events.TurnEndedEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp13, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 16:
if(value != null && !(value is Assets.Code.Domain.Events.UseAbility))
{
var created14 = new Assets.Code.Domain.Events.UseAbility();
ProtoReader.NoteObject(created14, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created14);
}
var tmp14 = (Assets.Code.Domain.Events.UseAbility)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp14, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 17:
if(value != null && !(value is Assets.Code.Domain.Events.EndOfActionEvent))
{
var created15 = new Assets.Code.Domain.Events.EndOfActionEvent();
ProtoReader.NoteObject(created15, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created15);
}
var tmp15 = (Assets.Code.Domain.Events.EndOfActionEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp15, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 18:
if(value != null && !(value is Assets.Code.Domain.Events.GameOverEvent))
{
var created16 = new Assets.Code.Domain.Events.GameOverEvent();
ProtoReader.NoteObject(created16, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created16);
}
var tmp16 = (Assets.Code.Domain.Events.GameOverEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp16, source);
ProtoReader.EndSubItem(subToken, source);
continue;
case 19:
if(value != null && !(value is Assets.Code.Domain.Events.DrawCardSlotMachineEvent))
{
var created17 = new Assets.Code.Domain.Events.DrawCardSlotMachineEvent();
ProtoReader.NoteObject(created17, source);
value = (RentaBex.WelviNor.Plugin.Domain.GameState.IEvent)ProtoReader.Merge(source, value, created17);
}
var tmp17 = (Assets.Code.Domain.Events.DrawCardSlotMachineEvent)value;
subToken = ProtoReader.StartSubItem(source);
value = Read(tmp17, source);
ProtoReader.EndSubItem(subToken, source);
continue;
}
// An unrecognised field number throws while no event has been chosen yet, because there is no
// object to attach it to. Once an event exists, the unknown field is skipped and reading carries
// on.
if(value == null) ThrowCannotCreateInstance(typeof(RentaBex.WelviNor.Plugin.Domain.GameState.IEvent));
source.SkipField();
}
// If value came in null and the message is empty or has only unrecognised fields, value is still
// null and this line throws, so a null event is never returned.
if(value == null) ThrowCannotCreateInstance(typeof(RentaBex.WelviNor.Plugin.Domain.GameState.IEvent));
return value;
}


/// <summary>
/// Writes up to three fields: the two timestamps as doubles in fields 3 and 4, and
/// PlayerRoleGuessed as a length-delimited byte field in field 5.
/// </summary>
static void Write(BangGameState value, ProtoWriter dest)
{
// Only an exact BangGameState is accepted; an instance of a derived class throws instead of being
// written without its extra data.
if(value.GetType() != typeof(BangGameState)) ThrowUnexpectedSubtype(typeof(BangGameState), value.GetType());
double tmp3 = value.CreationDateTime;
// A value of 0.0 is omitted. -0.0 compares equal to 0.0 and is also omitted, while NaN compares
// unequal and is written.
if(tmp3 != default(double))
{
// WireType.Fixed64 stores the double as eight raw bytes, so every nonzero value costs the same
// space.
ProtoWriter.WriteFieldHeader(3, WireType.Fixed64, dest);
ProtoWriter.WriteDouble(tmp3, dest);
}
double tmp4 = value.LastTurnDateTime;
if(tmp4 != default(double))
{
ProtoWriter.WriteFieldHeader(4, WireType.Fixed64, dest);
ProtoWriter.WriteDouble(tmp4, dest);
}
byte[] tmp5 = value.PlayerRoleGuessed;
// A null array writes nothing, but an empty array still writes field 5 with length zero.
if(tmp5 != null)
{
ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
ProtoWriter.WriteBytes(tmp5, dest);
}
}


/// <summary>
/// Builds or updates a BangGameState from the stream. The instance is created on the first field of
/// any kind, or after the loop if no field arrived, so an empty message yields a new object with
/// default values and null is never returned.
/// </summary>
static BangGameState Read(BangGameState value, ProtoReader source)
{
int num;
while((num = source.ReadFieldHeader()) > 0)
{
switch(num)
{
case 3:
if(value == null)
{
var tmp1 = new BangGameState();
ProtoReader.NoteObject(tmp1, source);
value = tmp1;
}
value.CreationDateTime = source.ReadDouble();
continue;
case 4:
if(value == null)
{
var tmp2 = new BangGameState();
ProtoReader.NoteObject(tmp2, source);
value = tmp2;
}
value.LastTurnDateTime = source.ReadDouble();
continue;
case 5:
if(value == null)
{
var tmp3 = new BangGameState();
ProtoReader.NoteObject(tmp3, source);
value = tmp3;
}
// AppendBytes adds the incoming bytes to whatever PlayerRoleGuessed already holds instead of
// replacing it. A repeated field 5 therefore concatenates: existing {1, 2} followed by a field
// carrying {3} gives {1, 2, 3}.
byte[] tmp3b = ProtoReader.AppendBytes(value.PlayerRoleGuessed, source);
if (tmp3b != null)
{
value.PlayerRoleGuessed = tmp3b;
}
continue;
}
// Unknown field numbers are skipped, but they still cause the instance to be created first.
if(value == null)
{
var tmp4 = new BangGameState();
ProtoReader.NoteObject(tmp4, source);
value = tmp4;
}
source.SkipField();
}
if(value == null)
{
var tmp5 = new BangGameState();
ProtoReader.NoteObject(tmp5, source);
value = tmp5;
}
return value;
}


/// <summary>
/// Writes a DiscardCardsEvent as varint fields: the player ids in fields 1 and 3, the 64-bit Time
/// in field 2, and two repeated fields, card indices in field 4 and card zones in field 5.
/// </summary>
static void Write(Assets.Code.Domain.Events.DiscardCardsEvent value, ProtoWriter dest)
{
if(value.GetType() != typeof(Assets.Code.Domain.Events.DiscardCardsEvent)) ThrowUnexpectedSubtype(typeof(Assets.Code.Domain.Events.DiscardCardsEvent), value.GetType());
int tmp2 = value.PlayerLocalID;
// Zero is omitted and reads back as the int default. A negative value is still written but takes
// ten bytes, because WriteInt32 sign-extends negative values to 64 bits in varint form.
if(tmp2 != default(int))
{
ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
ProtoWriter.WriteInt32(tmp2, dest);
}
long tmp3 = value.Time;
if(tmp3 != default(long))
{
ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
ProtoWriter.WriteInt64(tmp3, dest);
}
int tmp4 = value.TargetPlayerLocalID;
if(tmp4 != default(int))
{
ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
ProtoWriter.WriteInt32(tmp4, dest);
}
int[] tmp5 = value.CardsIndex;
if(tmp5 != null)
{
// Elements are written unpacked, each with its own field 4 header, so three indices produce three
// header and value pairs. A null array and an empty array both write nothing, so the wire cannot
// tell them apart.
foreach(int tmp5p in tmp5)
{
ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
ProtoWriter.WriteInt32(tmp5p, dest);
}
}
Assets.Code.Domain.Cards.CardZone[] tmp6 = value.CardsZone;
if(tmp6 != null)
{
foreach(Assets.Code.Domain.Cards.CardZone tmp6p in tmp6)
{
ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
// Each zone is mapped by name to a fixed wire number, from InPick as 0 through None as 6. The
// mapping does not depend on the enum's numeric values, so reordering the enum members does not
// change what is written.
switch(tmp6p)
{
case Assets.Code.Domain.Cards.CardZone.InPick: ProtoWriter.WriteInt32(0, dest); break;
case Assets.Code.Domain.Cards.CardZone.InDiscard: ProtoWriter.WriteInt32(1, dest); break;
case Assets.Code.Domain.Cards.CardZone.InHand: ProtoWriter.WriteInt32(2, dest); break;
case Assets.Code.Domain.Cards.CardZone.InActive: ProtoWriter.WriteInt32(3, dest); break;
case Assets.Code.Domain.Cards.CardZone.InReserve: ProtoWriter.WriteInt32(4, dest); break;
case Assets.Code.Domain.Cards.CardZone.InCenter: ProtoWriter.WriteInt32(5, dest); break;
case Assets.Code.Domain.Cards.CardZone.None: ProtoWriter.WriteInt32(6, dest); break;
// A value outside the named members, such as an arbitrary int cast to CardZone, throws instead of
// being written.
default: ProtoWriter.ThrowEnumException(dest, tmp6p); break;
}
}
}
}
}
