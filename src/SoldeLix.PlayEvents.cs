/*
 * Reads and writes game event objects in the protobuf wire format for a protobuf-net TypeModel,
 * with one static Write and one Read per event type. Each Write rejects runtime types it has no
 * field number for, then emits only fields that differ from their default, so zero, false and the
 * enum value treated as default never reach the stream. Each Read for a concrete type loops over
 * field headers, creates the object on the first field it meets, registers it with the reader
 * through NoteObject, assigns known fields and skips unknown ones. PlayCardEvent carries its one
 * subtype, PlayCardOnPlayerEvent, as nested field 100, which both directions handle through
 * sub-item tokens that must be started and ended in pairs.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using Assets.Code.Domain.Cards;
using Assets.Code.Domain.Events;

public sealed partial class SoldeLix : TypeModel
{
	/// <summary>
	/// Fills the GiveCardEvent passed in, or a new one if it is null; a field absent from the
	/// stream leaves that property untouched on a passed-in object and at its default on a new one.
	/// </summary>
	private static GiveCardEvent Read(GiveCardEvent value, ProtoReader source)
	{
		// ReadFieldHeader returns 0 at the end of the message or sub-item, which ends the loop.
		while (source.ReadFieldHeader() > 0)
		{
			int num;
			switch (source.FieldNumber)
			{
			case 1:
			{
				// The object is created lazily on the first field so a caller-supplied instance is
				// reused; NoteObject registers the new instance with the reader before any field
				// is assigned.
				if (value == null)
				{
					value = new GiveCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.PlayerLocalID = num;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					value = new GiveCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				value.Time = source.ReadInt64();
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					value = new GiveCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.TargetPlayerLocalID = num;
				continue;
			}
			case 4:
			{
				if (value == null)
				{
					value = new GiveCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.CardIndexFrom = num;
				continue;
			}
			case 5:
			{
				if (value == null)
				{
					value = new GiveCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				// Wire numbers 0 to 6 map to the zones in this fixed order, so 2 becomes InHand
				// and 6 becomes None; any other number makes ThrowEnumException throw, so an
				// unrecognised zone never reaches CardZoneFrom.
				CardZone cardZone = default(CardZone);
				switch (num)
				{
				case 0:
					cardZone = CardZone.InPick;
					break;
				case 1:
					cardZone = CardZone.InDiscard;
					break;
				case 2:
					cardZone = CardZone.InHand;
					break;
				case 3:
					cardZone = CardZone.InActive;
					break;
				case 4:
					cardZone = CardZone.InReserve;
					break;
				case 5:
					cardZone = CardZone.InCenter;
					break;
				case 6:
					cardZone = CardZone.None;
					break;
				default:
					source.ThrowEnumException(typeof(CardZone), num);
					break;
				}
				value.CardZoneFrom = cardZone;
				continue;
			}
			case 6:
			{
				if (value == null)
				{
					value = new GiveCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				// Same mapping as field 5, applied to the destination zone.
				CardZone cardZone2 = default(CardZone);
				switch (num)
				{
				case 0:
					cardZone2 = CardZone.InPick;
					break;
				case 1:
					cardZone2 = CardZone.InDiscard;
					break;
				case 2:
					cardZone2 = CardZone.InHand;
					break;
				case 3:
					cardZone2 = CardZone.InActive;
					break;
				case 4:
					cardZone2 = CardZone.InReserve;
					break;
				case 5:
					cardZone2 = CardZone.InCenter;
					break;
				case 6:
					cardZone2 = CardZone.None;
					break;
				default:
					source.ThrowEnumException(typeof(CardZone), num);
					break;
				}
				value.CardZoneTo = cardZone2;
				continue;
			}
			}
			// Reached only for field numbers not handled above: the object is still created so the
			// result is never null, and SkipField consumes the unknown field's payload so the next
			// header read starts in the right place.
			if (value == null)
			{
				value = new GiveCardEvent();
				ProtoReader.NoteObject(value, source);
			}
			source.SkipField();
		}
		// An empty message, with no fields at all, still yields a new, registered instance rather
		// than null.
		if (value == null)
		{
			value = new GiveCardEvent();
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// Writes no fields; it only compares the runtime type against ITargetPlayerEvent and throws
	/// through ThrowUnexpectedSubtype on a mismatch.
	/// </summary>
	private static void Write(ITargetPlayerEvent value, ProtoWriter dest)
	{
		Type type = value.GetType();
		if (type != typeof(ITargetPlayerEvent))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(ITargetPlayerEvent), type);
		}
	}

	/// <summary>
	/// An interface cannot be instantiated, so with no instance supplied the first field, or the
	/// end of an empty message, throws; with an instance, every field is skipped and the object
	/// comes back unchanged.
	/// </summary>
	private static ITargetPlayerEvent Read(ITargetPlayerEvent value, ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			if (value == null)
			{
				TypeModel.ThrowCannotCreateInstance(typeof(ITargetPlayerEvent));
			}
			source.SkipField();
		}
		if (value == null)
		{
			TypeModel.ThrowCannotCreateInstance(typeof(ITargetPlayerEvent));
		}
		return value;
	}

	/// <summary>
	/// Field numbers are 1 PlayerLocalID, 2 TargetPlayerId, 3 Time and 4 JailMovement; zero-valued
	/// fields are omitted and read back as defaults.
	/// </summary>
	private static void Write(JailEvent value, ProtoWriter dest)
	{
		Type type = value.GetType();
		if (type != typeof(JailEvent))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(JailEvent), type);
		}
		if (value.PlayerLocalID != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.PlayerLocalID, dest);
		}
		if (value.TargetPlayerId != 0)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.TargetPlayerId, dest);
		}
		if (value.Time != 0L)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt64(value.Time, dest);
		}
		// The default movement is left off the wire; GoToJail goes out as 1 and OutOfJail as 2,
		// and any other value throws. The returns end the method, which is harmless because this
		// is the last field.
		if (value.JailMovement != default(JailEvent.JailMovementType))
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			JailEvent.JailMovementType jailMovement = value.JailMovement;
			switch (jailMovement)
			{
			case JailEvent.JailMovementType.GoToJail:
				ProtoWriter.WriteInt32(1, dest);
				return;
			case JailEvent.JailMovementType.OutOfJail:
				ProtoWriter.WriteInt32(2, dest);
				return;
			default:
				ProtoWriter.ThrowEnumException(dest, jailMovement);
				return;
			}
		}
	}

	/// <summary>
	/// Uses the same numbering as the JailEvent writer above.
	/// </summary>
	private static JailEvent Read(JailEvent value, ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			int num;
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					value = new JailEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.PlayerLocalID = num;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					value = new JailEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.TargetPlayerId = num;
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					value = new JailEvent();
					ProtoReader.NoteObject(value, source);
				}
				value.Time = source.ReadInt64();
				continue;
			}
			case 4:
			{
				if (value == null)
				{
					value = new JailEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				JailEvent.JailMovementType jailMovementType = default(JailEvent.JailMovementType);
				// Only 1 and 2 are accepted; any other number, 0 included, throws, so a stream can
				// only set JailMovement to one of the two named movements.
				switch (num)
				{
				case 1:
					jailMovementType = JailEvent.JailMovementType.GoToJail;
					break;
				case 2:
					jailMovementType = JailEvent.JailMovementType.OutOfJail;
					break;
				default:
					source.ThrowEnumException(typeof(JailEvent.JailMovementType), num);
					break;
				}
				value.JailMovement = jailMovementType;
				continue;
			}
			}
			if (value == null)
			{
				value = new JailEvent();
				ProtoReader.NoteObject(value, source);
			}
			source.SkipField();
		}
		if (value == null)
		{
			value = new JailEvent();
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// Writes the subtype's own fields first, as nested field 100, then the base fields 1 to 6 in
	/// order, which serve both the base type and the subtype.
	/// </summary>
	private static void Write(PlayCardEvent value, ProtoWriter dest)
	{
		PlayCardOnPlayerEvent playCardOnPlayerEvent = value as PlayCardOnPlayerEvent;
		// Field 100 uses the length-delimited String wire type; StartSubItem and EndSubItem
		// bracket the nested message so the reader can find its end, and field numbers restart at
		// 1 inside it.
		if (value is PlayCardOnPlayerEvent)
		{
			ProtoWriter.WriteFieldHeader(100, WireType.String, dest);
			SubItemToken token = ProtoWriter.StartSubItem(null, dest);
			SoldeLix.Write(playCardOnPlayerEvent, dest);
			ProtoWriter.EndSubItem(token, dest);
		}
		else
		{
			// Any other derived type has no field number assigned here and is rejected.
			Type type = value.GetType();
			if (type != typeof(PlayCardEvent))
			{
				TypeModel.ThrowUnexpectedSubtype(typeof(PlayCardEvent), type);
			}
		}
		if (value.PlayerLocalID != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.PlayerLocalID, dest);
		}
		if (value.Time != 0L)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt64(value.Time, dest);
		}
		if (value.CardIndex != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.CardIndex, dest);
		}
		// Unknown maps to 0 and is the omitted default; the other four contexts go out as 1 to 4.
		if (value.CardContext != CardContext.Unknown)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			CardContext cardContext = value.CardContext;
			switch (cardContext)
			{
			case CardContext.Unknown:
				ProtoWriter.WriteInt32(0, dest);
				break;
			case CardContext.LoseLife:
				ProtoWriter.WriteInt32(1, dest);
				break;
			case CardContext.Steal:
				ProtoWriter.WriteInt32(2, dest);
				break;
			case CardContext.Discard:
				ProtoWriter.WriteInt32(3, dest);
				break;
			case CardContext.LastChance:
				ProtoWriter.WriteInt32(4, dest);
				break;
			default:
				ProtoWriter.ThrowEnumException(dest, cardContext);
				break;
			}
		}
		// InPick is wire value 0 and is therefore omitted; the remaining zones use 1 to 6,
		// matching the GiveCardEvent reader.
		if (value.FromCardZone != CardZone.InPick)
		{
			ProtoWriter.WriteFieldHeader(5, WireType.Variant, dest);
			CardZone fromCardZone = value.FromCardZone;
			switch (fromCardZone)
			{
			case CardZone.InPick:
				ProtoWriter.WriteInt32(0, dest);
				break;
			case CardZone.InDiscard:
				ProtoWriter.WriteInt32(1, dest);
				break;
			case CardZone.InHand:
				ProtoWriter.WriteInt32(2, dest);
				break;
			case CardZone.InActive:
				ProtoWriter.WriteInt32(3, dest);
				break;
			case CardZone.InReserve:
				ProtoWriter.WriteInt32(4, dest);
				break;
			case CardZone.InCenter:
				ProtoWriter.WriteInt32(5, dest);
				break;
			case CardZone.None:
				ProtoWriter.WriteInt32(6, dest);
				break;
			default:
				ProtoWriter.ThrowEnumException(dest, fromCardZone);
				break;
			}
		}
		// Written only when true, since false is the default.
		if (value.RemoveCard)
		{
			ProtoWriter.WriteFieldHeader(6, WireType.Variant, dest);
			ProtoWriter.WriteBoolean(value.RemoveCard, dest);
		}
	}

	/// <summary>
	/// Can return a PlayCardOnPlayerEvent instead of a plain PlayCardEvent when field 100 appears,
	/// so callers must keep the returned reference, not the one they passed in.
	/// </summary>
	private static PlayCardEvent Read(PlayCardEvent value, ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			int num;
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					value = new PlayCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.PlayerLocalID = num;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					value = new PlayCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				value.Time = source.ReadInt64();
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					value = new PlayCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.CardIndex = num;
				continue;
			}
			case 4:
			{
				if (value == null)
				{
					value = new PlayCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				CardContext cardContext = default(CardContext);
				switch (num)
				{
				case 0:
					cardContext = CardContext.Unknown;
					break;
				case 1:
					cardContext = CardContext.LoseLife;
					break;
				case 2:
					cardContext = CardContext.Steal;
					break;
				case 3:
					cardContext = CardContext.Discard;
					break;
				case 4:
					cardContext = CardContext.LastChance;
					break;
				default:
					source.ThrowEnumException(typeof(CardContext), num);
					break;
				}
				value.CardContext = cardContext;
				continue;
			}
			case 5:
			{
				if (value == null)
				{
					value = new PlayCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				CardZone cardZone = default(CardZone);
				switch (num)
				{
				case 0:
					cardZone = CardZone.InPick;
					break;
				case 1:
					cardZone = CardZone.InDiscard;
					break;
				case 2:
					cardZone = CardZone.InHand;
					break;
				case 3:
					cardZone = CardZone.InActive;
					break;
				case 4:
					cardZone = CardZone.InReserve;
					break;
				case 5:
					cardZone = CardZone.InCenter;
					break;
				case 6:
					cardZone = CardZone.None;
					break;
				default:
					source.ThrowEnumException(typeof(CardZone), num);
					break;
				}
				value.FromCardZone = cardZone;
				continue;
			}
			case 6:
			{
				if (value == null)
				{
					value = new PlayCardEvent();
					ProtoReader.NoteObject(value, source);
				}
				value.RemoveCard = source.ReadBoolean();
				continue;
			}
			// If base fields arrived before field 100, value is a plain PlayCardEvent; a fresh
			// subtype is then created and Merge carries the existing state over into it. If value
			// is still null, the cast below yields null and the nested Read creates the subtype.
			// Because the writer puts field 100 first, the null path is the usual one, and base
			// fields read afterwards land on the subtype instance.
			case 100:
			{
				if (value != null && !(value is PlayCardOnPlayerEvent))
				{
					PlayCardOnPlayerEvent subtype = new PlayCardOnPlayerEvent();
					ProtoReader.NoteObject(subtype, source);
					value = (PlayCardEvent)ProtoReader.Merge(source, value, subtype);
				}
				// When value is already a PlayCardOnPlayerEvent it is reused directly and the
				// nested fields are applied to it.
				PlayCardOnPlayerEvent playCardOnPlayerEvent = (PlayCardOnPlayerEvent)value;
				// The token limits the nested Read to the sub-item's length; EndSubItem must run
				// before the outer loop reads its next header.
				SubItemToken token = ProtoReader.StartSubItem(source);
				PlayCardOnPlayerEvent value2 = SoldeLix.Read(playCardOnPlayerEvent, source);
				ProtoReader.EndSubItem(token, source);
				value = value2;
				continue;
			}
			}
			if (value == null)
			{
				value = new PlayCardEvent();
				ProtoReader.NoteObject(value, source);
			}
			source.SkipField();
		}
		if (value == null)
		{
			value = new PlayCardEvent();
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// Holds only TargetPlayerLocalID, as field 1 inside the field 100 sub-item; the inherited
	/// fields are written by the PlayCardEvent writer, not here.
	/// </summary>
	private static void Write(PlayCardOnPlayerEvent value, ProtoWriter dest)
	{
		Type type = value.GetType();
		if (type != typeof(PlayCardOnPlayerEvent))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PlayCardOnPlayerEvent), type);
		}
		if (value.TargetPlayerLocalID != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.TargetPlayerLocalID, dest);
		}
	}

	/// <summary>
	/// Field 1 is the only field it knows; anything else is skipped. It is called from the field
	/// 100 branch with the reader already bounded to the sub-item.
	/// </summary>
	private static PlayCardOnPlayerEvent Read(PlayCardOnPlayerEvent value, ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			int fieldNumber = source.FieldNumber;
			if (fieldNumber != 1)
			{
				if (value == null)
				{
					value = new PlayCardOnPlayerEvent();
					ProtoReader.NoteObject(value, source);
				}
				source.SkipField();
			}
			else
			{
				if (value == null)
				{
					value = new PlayCardOnPlayerEvent();
					ProtoReader.NoteObject(value, source);
				}
				int num = source.ReadInt32();
				value.TargetPlayerLocalID = num;
			}
		}
		if (value == null)
		{
			value = new PlayCardOnPlayerEvent();
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// Four fields: 1 PlayerLocalID, 2 Time, 3 TargetPlayerLocalID and 4 Quantity, each skipped
	/// when zero, so a Quantity of 0 is never sent and reads back as 0.
	/// </summary>
	private static void Write(PlayerChangeLife value, ProtoWriter dest)
	{
		Type type = value.GetType();
		if (type != typeof(PlayerChangeLife))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PlayerChangeLife), type);
		}
		if (value.PlayerLocalID != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.PlayerLocalID, dest);
		}
		if (value.Time != 0L)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt64(value.Time, dest);
		}
		if (value.TargetPlayerLocalID != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.TargetPlayerLocalID, dest);
		}
		if (value.Quantity != 0)
		{
			ProtoWriter.WriteFieldHeader(4, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.Quantity, dest);
		}
	}

	/// <summary>
	/// Same lazy-creation and skip pattern as the other readers; field numbers match the writer
	/// above.
	/// </summary>
	private static PlayerChangeLife Read(PlayerChangeLife value, ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			int num;
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					value = new PlayerChangeLife();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.PlayerLocalID = num;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					value = new PlayerChangeLife();
					ProtoReader.NoteObject(value, source);
				}
				value.Time = source.ReadInt64();
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					value = new PlayerChangeLife();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.TargetPlayerLocalID = num;
				continue;
			}
			case 4:
			{
				if (value == null)
				{
					value = new PlayerChangeLife();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.Quantity = num;
				continue;
			}
			}
			if (value == null)
			{
				value = new PlayerChangeLife();
				ProtoReader.NoteObject(value, source);
			}
			source.SkipField();
		}
		if (value == null)
		{
			value = new PlayerChangeLife();
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}

	/// <summary>
	/// Three fields: 1 PlayerLocalID, 2 Time and 3 CardIndex; a card index of 0 is left off the
	/// wire and restored as the default on read.
	/// </summary>
	private static void Write(PutCardInReserveEvent value, ProtoWriter dest)
	{
		Type type = value.GetType();
		if (type != typeof(PutCardInReserveEvent))
		{
			TypeModel.ThrowUnexpectedSubtype(typeof(PutCardInReserveEvent), type);
		}
		if (value.PlayerLocalID != 0)
		{
			ProtoWriter.WriteFieldHeader(1, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.PlayerLocalID, dest);
		}
		if (value.Time != 0L)
		{
			ProtoWriter.WriteFieldHeader(2, WireType.Variant, dest);
			ProtoWriter.WriteInt64(value.Time, dest);
		}
		if (value.CardIndex != 0)
		{
			ProtoWriter.WriteFieldHeader(3, WireType.Variant, dest);
			ProtoWriter.WriteInt32(value.CardIndex, dest);
		}
	}

	/// <summary>
	/// Reads the three fields written above; unknown numbers are skipped, so a stream carrying
	/// extra field numbers still reads.
	/// </summary>
	private static PutCardInReserveEvent Read(PutCardInReserveEvent value, ProtoReader source)
	{
		while (source.ReadFieldHeader() > 0)
		{
			int num;
			switch (source.FieldNumber)
			{
			case 1:
			{
				if (value == null)
				{
					value = new PutCardInReserveEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.PlayerLocalID = num;
				continue;
			}
			case 2:
			{
				if (value == null)
				{
					value = new PutCardInReserveEvent();
					ProtoReader.NoteObject(value, source);
				}
				value.Time = source.ReadInt64();
				continue;
			}
			case 3:
			{
				if (value == null)
				{
					value = new PutCardInReserveEvent();
					ProtoReader.NoteObject(value, source);
				}
				num = source.ReadInt32();
				value.CardIndex = num;
				continue;
			}
			}
			if (value == null)
			{
				value = new PutCardInReserveEvent();
				ProtoReader.NoteObject(value, source);
			}
			source.SkipField();
		}
		if (value == null)
		{
			value = new PutCardInReserveEvent();
			ProtoReader.NoteObject(value, source);
		}
		return value;
	}
}
