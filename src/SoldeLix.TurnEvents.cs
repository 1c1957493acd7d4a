/*
 * Converts turn-related game event objects to and from the protocol buffers wire format through
 * protobuf-net's ProtoWriter and ProtoReader, with one static Write and Read pair per event type.
 * Every pair puts PlayerLocalID at field 1 and Time at field 2 as varints, then the type's own
 * members at fields 3 and up, so each Write and its Read must keep the same field numbers. Write
 * leaves out any field equal to its type's default. Read creates the target lazily, merges fields
 * onto an instance passed in, skips unknown field numbers and returns an instance even for an
 * empty message. Enum members get fixed wire numbers from explicit switches rather than from their
 * numeric values.
 */
using ProtoBuf.Meta;
public sealed partial class SoldeLix : TypeModel {
  /// <summary>
  /// Writes only the two shared fields. obj must be non-null because GetType is called on it first.
  /// Example: PlayerLocalID 3 with Time 0 produces a single field-1 varint and nothing for field 2.
  /// </summary>
  private static void Write(global::Assets.Code.Domain.Events.StartOfTurnEvent obj, global::ProtoBuf.ProtoWriter dest)
  {
    // Only the exact type is accepted, because a subclass's extra members would be silently
    // dropped. A mismatch goes to ThrowUnexpectedSubtype and nothing is written.
    if(obj.GetType() != typeof(global::Assets.Code.Domain.Events.StartOfTurnEvent)) ThrowUnexpectedSubtype(typeof(global::Assets.Code.Domain.Events.StartOfTurnEvent), obj.GetType());
    {
      int val = obj.PlayerLocalID;
      // Zero is skipped, so the reader sees no field 1 and keeps whatever PlayerLocalID its target
      // instance already holds.
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      long val = obj.Time;
      if (val != default(long))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        // Time is written as a signed 64-bit varint, so a negative value takes ten bytes on the
        // wire.
        global::ProtoBuf.ProtoWriter.WriteInt64(val, dest);
      }
    }
  }
  /// <summary>
  /// Reads headers until ReadFieldHeader returns zero at the end of the message. If obj is null, a
  /// new instance is made. Otherwise each field read overwrites the matching member of the given
  /// instance, and members absent from the message keep their values.
  /// </summary>
  private static global::Assets.Code.Domain.Events.StartOfTurnEvent Read(global::Assets.Code.Domain.Events.StartOfTurnEvent obj, global::ProtoBuf.ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
        {
          // Creation waits for the first field and is registered with NoteObject so the reader can
          // track the new instance. Every case repeats this check because any field may arrive
          // first.
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StartOfTurnEvent(), source);
          int val = source.ReadInt32();
          obj.PlayerLocalID = val;
          break;
        }
        case 2:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StartOfTurnEvent(), source);
          long val = source.ReadInt64();
          obj.Time = val;
          break;
        }
        default:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StartOfTurnEvent(), source);
          // Unknown field numbers are skipped rather than rejected, so messages that carry extra
          // fields still decode.
          source.SkipField();
          break;
        }
      }
    }
    // An empty message reaches this point with obj still null, so a fresh instance with default
    // values is returned instead of null.
    if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StartOfTurnEvent(), source);
    return obj;
  }
/// <summary>
/// Writes the shared fields plus TargetPlayerLocalID, CardIndex and CardZone at fields 3 to 5, all
/// as varints.
/// </summary>
private static void Write(global::Assets.Code.Domain.Events.StealCardEvent obj, global::ProtoBuf.ProtoWriter dest)
  {
    if(obj.GetType() != typeof(global::Assets.Code.Domain.Events.StealCardEvent)) ThrowUnexpectedSubtype(typeof(global::Assets.Code.Domain.Events.StealCardEvent), obj.GetType());
    {
      int val = obj.PlayerLocalID;
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      long val = obj.Time;
      if (val != default(long))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt64(val, dest);
      }
    }
    {
      int val = obj.TargetPlayerLocalID;
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int val = obj.CardIndex;
      // A CardIndex of 0 is omitted, so index 0 and a missing index look the same on the wire, and
      // the reader keeps its existing value for both.
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      global::Assets.Code.Domain.Cards.CardZone val = obj.CardZone;
      // The zone equal to the enum's zero value is not written at all. For it, the reader keeps
      // the target's current CardZone.
      if (val != default(global::Assets.Code.Domain.Cards.CardZone))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
        // Wire numbers come from this switch, not from the enum's own values. Reordering the enum
        // keeps the format, but changing a number here breaks compatibility with existing data.
        // Example: InReserve always goes out as 4.
        switch (val)
        {
          case global::Assets.Code.Domain.Cards.CardZone.InPick:
            global::ProtoBuf.ProtoWriter.WriteInt32(0, dest);
            break;
          case global::Assets.Code.Domain.Cards.CardZone.InDiscard:
            global::ProtoBuf.ProtoWriter.WriteInt32(1, dest);
            break;
          case global::Assets.Code.Domain.Cards.CardZone.InHand:
            global::ProtoBuf.ProtoWriter.WriteInt32(2, dest);
            break;
          case global::Assets.Code.Domain.Cards.CardZone.InActive:
            global::ProtoBuf.ProtoWriter.WriteInt32(3, dest);
            break;
          case global::Assets.Code.Domain.Cards.CardZone.InReserve:
            global::ProtoBuf.ProtoWriter.WriteInt32(4, dest);
            break;
          case global::Assets.Code.Domain.Cards.CardZone.InCenter:
            global::ProtoBuf.ProtoWriter.WriteInt32(5, dest);
            break;
          case global::Assets.Code.Domain.Cards.CardZone.None:
            global::ProtoBuf.ProtoWriter.WriteInt32(6, dest);
            break;
          default:
            // A value that matches no named member, such as an integer cast to CardZone, reaches
            // ThrowEnumException and is not written.
            global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, val);
            break;
        }
      }
    }
  }
  /// <summary>
  /// Follows the Write above field for field, with the same lazy creation, merge and skip rules as
  /// the other Read methods.
  /// </summary>
  private static global::Assets.Code.Domain.Events.StealCardEvent Read(global::Assets.Code.Domain.Events.StealCardEvent obj, global::ProtoBuf.ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StealCardEvent(), source);
          int val = source.ReadInt32();
          obj.PlayerLocalID = val;
          break;
        }
        case 2:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StealCardEvent(), source);
          long val = source.ReadInt64();
          obj.Time = val;
          break;
        }
        case 3:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StealCardEvent(), source);
          int val = source.ReadInt32();
          obj.TargetPlayerLocalID = val;
          break;
        }
        case 4:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StealCardEvent(), source);
          int val = source.ReadInt32();
          obj.CardIndex = val;
          break;
        }
        case 5:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StealCardEvent(), source);
          global::Assets.Code.Domain.Cards.CardZone val = default(global::Assets.Code.Domain.Cards.CardZone);
          int raw = source.ReadInt32();
          // Raw numbers 0 to 6 map back to the same members Write gave them. Example: raw 5 yields
          // InCenter and raw 0 yields InPick.
          switch (raw)
          {
            case 0: val = global::Assets.Code.Domain.Cards.CardZone.InPick; break;
            case 1: val = global::Assets.Code.Domain.Cards.CardZone.InDiscard; break;
            case 2: val = global::Assets.Code.Domain.Cards.CardZone.InHand; break;
            case 3: val = global::Assets.Code.Domain.Cards.CardZone.InActive; break;
            case 4: val = global::Assets.Code.Domain.Cards.CardZone.InReserve; break;
            case 5: val = global::Assets.Code.Domain.Cards.CardZone.InCenter; break;
            case 6: val = global::Assets.Code.Domain.Cards.CardZone.None; break;
            // Any other raw number goes to ThrowEnumException, so an out-of-range zone makes the
            // whole read fail instead of being skipped like an unknown field.
            default: source.ThrowEnumException(typeof(global::Assets.Code.Domain.Cards.CardZone), raw); break;
          }
          obj.CardZone = val;
          break;
        }
        default:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StealCardEvent(), source);
          source.SkipField();
          break;
        }
      }
    }
    if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.StealCardEvent(), source);
    return obj;
  }
 /// <summary>
 /// Writes the shared fields, NeedResponseFromPlayer at 3, the NeedResponseOfOtherPlayers array at
 /// 4 and ResponseToActionId at 5.
 /// </summary>
 private static void Write(global::Assets.Code.Domain.Events.TurnEndedEvent obj, global::ProtoBuf.ProtoWriter dest)
  {
    if(obj.GetType() != typeof(global::Assets.Code.Domain.Events.TurnEndedEvent)) ThrowUnexpectedSubtype(typeof(global::Assets.Code.Domain.Events.TurnEndedEvent), obj.GetType());
    {
      int val = obj.PlayerLocalID;
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      long val = obj.Time;
      if (val != default(long))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt64(val, dest);
      }
    }
    {
      // As with the other ints, 0 is omitted here, so a zero NeedResponseFromPlayer cannot be told
      // apart from an absent one.
      int val = obj.NeedResponseFromPlayer;
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      int[] vals = obj.NeedResponseOfOtherPlayers;
      // A null array writes nothing, and an empty array also writes nothing because the loop never
      // runs, so the reader cannot tell the two apart.
      if (vals != default(int[]))
      {
        // Elements go out unpacked, each with its own field-4 header. Zeros inside the array are
        // still written, because the default check applies only to the array reference. Example:
        // [0, 4] writes two headers with values 0 and 4.
        foreach (int val in vals)
        {
          global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
          global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
        }
      }
    }
    {
      int val = obj.ResponseToActionId;
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
  }
  /// <summary>
  /// Decodes the fields the Write above emits. The repeated field 4 takes either packed or unpacked
  /// input and appends to any existing array.
  /// </summary>
  private static global::Assets.Code.Domain.Events.TurnEndedEvent Read(global::Assets.Code.Domain.Events.TurnEndedEvent obj, global::ProtoBuf.ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.TurnEndedEvent(), source);
          int val = source.ReadInt32();
          obj.PlayerLocalID = val;
          break;
        }
        case 2:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.TurnEndedEvent(), source);
          long val = source.ReadInt64();
          obj.Time = val;
          break;
        }
        case 3:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.TurnEndedEvent(), source);
          int val = source.ReadInt32();
          obj.NeedResponseFromPlayer = val;
          break;
        }
        case 4:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.TurnEndedEvent(), source);
          // The existing array is kept so this run's values can be appended after it. Unpacked
          // elements may arrive as several separate runs of field 4, interleaved with other
          // fields, and each run extends the array.
          int[] oldArr = obj.NeedResponseOfOtherPlayers;
          global::System.Collections.Generic.List<int> items = new global::System.Collections.Generic.List<int>();
          // A length-delimited wire type means a packed block. StartSubItem opens it, HasSubValue
          // reads varints until the block's length is used up, and EndSubItem closes it.
          if (source.WireType == global::ProtoBuf.WireType.String)
          {
            global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
            while (global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source))
            {
              items.Add(source.ReadInt32());
            }
            global::ProtoBuf.ProtoReader.EndSubItem(token, source);
          }
          else
          {
            // Otherwise the header just read belongs to one unpacked element. TryReadFieldHeader
            // takes the next header only when it has the same field number, so consecutive
            // elements are gathered in one pass and a different field is left for the outer loop.
            int field = source.FieldNumber;
            do
            {
              items.Add(source.ReadInt32());
            } while (source.TryReadFieldHeader(field));
          }
          // Example: an existing array [2] plus items [5, 7] gives a new array of length 3, [2, 5,
          // 7]. With no existing array, the new one holds just the items.
          int oldLength = oldArr == null ? 0 : oldArr.Length;
          int[] newArr = new int[oldLength + items.Count];
          if (oldLength != 0) oldArr.CopyTo(newArr, 0);
          items.CopyTo(newArr, oldLength);
          if(newArr != default(int[])) obj.NeedResponseOfOtherPlayers = newArr;
          break;
        }
        case 5:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.TurnEndedEvent(), source);
          int val = source.ReadInt32();
          obj.ResponseToActionId = val;
          break;
        }
        default:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.TurnEndedEvent(), source);
          source.SkipField();
          break;
        }
      }
    }
    if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.TurnEndedEvent(), source);
    return obj;
  }
/// <summary>
/// Carries only the shared fields, laid out exactly like StartOfTurnEvent. The same values
/// therefore produce identical bytes for either type, and bytes from one decode as the other.
/// </summary>
private static void Write(global::Assets.Code.Domain.Events.UseAbility obj, global::ProtoBuf.ProtoWriter dest)
  {
    if(obj.GetType() != typeof(global::Assets.Code.Domain.Events.UseAbility)) ThrowUnexpectedSubtype(typeof(global::Assets.Code.Domain.Events.UseAbility), obj.GetType());
    {
      int val = obj.PlayerLocalID;
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      long val = obj.Time;
      if (val != default(long))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt64(val, dest);
      }
    }
  }
  /// <summary>
  /// Uses the same loop and creation rules as the other Read methods. Any field other than 1 or 2
  /// is skipped.
  /// </summary>
  private static global::Assets.Code.Domain.Events.UseAbility Read(global::Assets.Code.Domain.Events.UseAbility obj, global::ProtoBuf.ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.UseAbility(), source);
          int val = source.ReadInt32();
          obj.PlayerLocalID = val;
          break;
        }
        case 2:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.UseAbility(), source);
          long val = source.ReadInt64();
          obj.Time = val;
          break;
        }
        default:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.UseAbility(), source);
          source.SkipField();
          break;
        }
      }
    }
    if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.UseAbility(), source);
    return obj;
  }
  /// <summary>
  /// Adds the IsEndOfCard flag at field 3 to the shared fields.
  /// </summary>
  private static void Write(global::Assets.Code.Domain.Events.EndOfActionEvent obj, global::ProtoBuf.ProtoWriter dest)
  {
    if(obj.GetType() != typeof(global::Assets.Code.Domain.Events.EndOfActionEvent)) ThrowUnexpectedSubtype(typeof(global::Assets.Code.Domain.Events.EndOfActionEvent), obj.GetType());
    {
      int val = obj.PlayerLocalID;
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      long val = obj.Time;
      if (val != default(long))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt64(val, dest);
      }
    }
    {
      bool val = obj.IsEndOfCard;
      // false is omitted and true is written as varint 1. A read can therefore set the flag but
      // never clear a true already on an instance that was passed in.
      if (val != default(bool))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteBoolean(val, dest);
      }
    }
  }
  /// <summary>
  /// Decodes fields 1 to 3. Like every Read here, it leaves members untouched when the message
  /// lacks them.
  /// </summary>
  private static global::Assets.Code.Domain.Events.EndOfActionEvent Read(global::Assets.Code.Domain.Events.EndOfActionEvent obj, global::ProtoBuf.ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.EndOfActionEvent(), source);
          int val = source.ReadInt32();
          obj.PlayerLocalID = val;
          break;
        }
        case 2:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.EndOfActionEvent(), source);
          long val = source.ReadInt64();
          obj.Time = val;
          break;
        }
        case 3:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.EndOfActionEvent(), source);
          // ReadBoolean turns the varint back into the flag, giving true for the 1 that Write
          // emits.
          bool val = source.ReadBoolean();
          obj.IsEndOfCard = val;
          break;
        }
        default:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.EndOfActionEvent(), source);
          source.SkipField();
          break;
        }
      }
    }
    if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.EndOfActionEvent(), source);
    return obj;
  }
  /// <summary>
  /// Adds GameOverType at field 3 to the shared fields, with its own enum mapping.
  /// </summary>
  private static void Write(global::Assets.Code.Domain.Events.GameOverEvent obj, global::ProtoBuf.ProtoWriter dest)
  {
    if(obj.GetType() != typeof(global::Assets.Code.Domain.Events.GameOverEvent)) ThrowUnexpectedSubtype(typeof(global::Assets.Code.Domain.Events.GameOverEvent), obj.GetType());
    {
      int val = obj.PlayerLocalID;
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      long val = obj.Time;
      if (val != default(long))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt64(val, dest);
      }
    }
    {
      global::GameOverType val = obj.GameOverType;
      // The GameOverType equal to the enum's zero value is not written, and a reader keeps its
      // current value for it.
      if (val != default(global::GameOverType))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
        // Wire numbers here start at 1: SheriffAndDeputy is 1, Outlaw is 2 and Renegade is 3. Any
        // other value goes to ThrowEnumException.
        switch (val)
        {
          case global::GameOverType.SheriffAndDeputy:
            global::ProtoBuf.ProtoWriter.WriteInt32(1, dest);
            break;
          case global::GameOverType.Outlaw:
            global::ProtoBuf.ProtoWriter.WriteInt32(2, dest);
            break;
          case global::GameOverType.Renegade:
            global::ProtoBuf.ProtoWriter.WriteInt32(3, dest);
            break;
          default:
            global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, val);
            break;
        }
      }
    }
  }
  /// <summary>
  /// Decodes fields 1 to 3, mapping field 3 back through the same fixed numbers Write uses.
  /// </summary>
  private static global::Assets.Code.Domain.Events.GameOverEvent Read(global::Assets.Code.Domain.Events.GameOverEvent obj, global::ProtoBuf.ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.GameOverEvent(), source);
          int val = source.ReadInt32();
          obj.PlayerLocalID = val;
          break;
        }
        case 2:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.GameOverEvent(), source);
          long val = source.ReadInt64();
          obj.Time = val;
          break;
        }
        case 3:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.GameOverEvent(), source);
          global::GameOverType val = default(global::GameOverType);
          int raw = source.ReadInt32();
          // Only raw 1 to 3 are accepted. Raw 0 has no case and is rejected like any other unknown
          // number through ThrowEnumException.
          switch (raw)
          {
            case 1: val = global::GameOverType.SheriffAndDeputy; break;
            case 2: val = global::GameOverType.Outlaw; break;
            case 3: val = global::GameOverType.Renegade; break;
            default: source.ThrowEnumException(typeof(global::GameOverType), raw); break;
          }
          obj.GameOverType = val;
          break;
        }
        default:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.GameOverEvent(), source);
          source.SkipField();
          break;
        }
      }
    }
    if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.GameOverEvent(), source);
    return obj;
  }
  /// <summary>
  /// Carries only the shared fields, with the same layout as StartOfTurnEvent and UseAbility, so
  /// equal values give identical bytes across all three types.
  /// </summary>
  private static void Write(global::Assets.Code.Domain.Events.DrawCardSlotMachineEvent obj, global::ProtoBuf.ProtoWriter dest)
  {
    if(obj.GetType() != typeof(global::Assets.Code.Domain.Events.DrawCardSlotMachineEvent)) ThrowUnexpectedSubtype(typeof(global::Assets.Code.Domain.Events.DrawCardSlotMachineEvent), obj.GetType());
    {
      int val = obj.PlayerLocalID;
      if (val != default(int))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
      }
    }
    {
      long val = obj.Time;
      if (val != default(long))
      {
        global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
        global::ProtoBuf.ProtoWriter.WriteInt64(val, dest);
      }
    }
  }
  /// <summary>
  /// Same loop, lazy creation and skipping as the other Read methods. Any field other than 1 or 2
  /// is discarded.
  /// </summary>
  private static global::Assets.Code.Domain.Events.DrawCardSlotMachineEvent Read(global::Assets.Code.Domain.Events.DrawCardSlotMachineEvent obj, global::ProtoBuf.ProtoReader source)
  {
    int fieldNumber;
    while ((fieldNumber = source.ReadFieldHeader()) > 0)
    {
      switch (fieldNumber)
      {
        case 1:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.DrawCardSlotMachineEvent(), source);
          int val = source.ReadInt32();
          obj.PlayerLocalID = val;
          break;
        }
        case 2:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.DrawCardSlotMachineEvent(), source);
          long val = source.ReadInt64();
          obj.Time = val;
          break;
        }
        default:
        {
          if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.DrawCardSlotMachineEvent(), source);
          source.SkipField();
          break;
        }
      }
    }
    // As in every Read here, an empty message still yields a new DrawCardSlotMachineEvent rather
    // than null.
    if(obj == null) global::ProtoBuf.ProtoReader.NoteObject(obj = new global::Assets.Code.Domain.Events.DrawCardSlotMachineEvent(), source);
    return obj;
  }
}
