/*
 * Converts several card-game event types to and from the protocol buffers wire format, using
 * protobuf-net's ProtoReader and ProtoWriter. Every Write overload first rejects derived types. It
 * then emits field 1 (PlayerLocalID), field 2 (Time) and any type-specific fields, leaving out
 * each field that holds its default value. Every Read overload loops over field headers until the
 * reader reports the end of the message. It creates the event on first need and registers it with
 * NoteObject. Repeated values are appended to whatever the instance already holds, and unknown
 * fields are skipped. GameInitializationEvent nests PlayerParameter messages, which it passes to
 * the PlayerParameter overloads of Write and Read.
 */
using System;
using System.Collections.Generic;

public sealed partial class SoldeLix : ProtoBuf.Meta.TypeModel
{
    /// <summary>
    /// Fills value from source, or a new DiscardCardsEvent when value is null, and returns it.
    /// Field 1 sets PlayerLocalID, 2 Time, 3 TargetPlayerLocalID, 4 CardsIndex and 5 CardsZone.
    /// Scalar fields overwrite what value already holds, while the two array fields append to it.
    /// </summary>
    private static Assets.Code.Domain.Events.DiscardCardsEvent Read(Assets.Code.Domain.Events.DiscardCardsEvent value, ProtoBuf.ProtoReader source)
    {
        // Declared outside the loop because both decoding loops of field 5 reuse it; it holds only
        // the most recently decoded zone before that zone is added to the list.
        Assets.Code.Domain.Cards.CardZone cardZone = default(Assets.Code.Domain.Cards.CardZone);
        int num;
        // ReadFieldHeader returns 0 at the end of the message or sub-item, which ends the loop.
        // Each header also sets source.WireType and source.FieldNumber, which the cases below
        // read.
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    // The event is created only when a field actually arrives, and NoteObject
                    // registers it with the reader before any property is set. The same guard
                    // repeats in every case because any field may come first.
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DiscardCardsEvent obj = new Assets.Code.Domain.Events.DiscardCardsEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                        value = obj;
                    }
                    // Whatever was already in PlayerLocalID is overwritten. If field 1 appears
                    // twice, the last occurrence wins.
                    num2 = source.ReadInt32();
                    value.PlayerLocalID = num2;
                    continue;
                case 2:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DiscardCardsEvent obj2 = new Assets.Code.Domain.Events.DiscardCardsEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj2, source);
                        value = obj2;
                    }
                    // Time is a 64-bit value, so it is read with ReadInt64 instead of ReadInt32.
                    value.Time = source.ReadInt64();
                    continue;
                case 3:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DiscardCardsEvent obj3 = new Assets.Code.Domain.Events.DiscardCardsEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj3, source);
                        value = obj3;
                    }
                    num2 = source.ReadInt32();
                    value.TargetPlayerLocalID = num2;
                    continue;
                case 4:
                {
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DiscardCardsEvent obj4 = new Assets.Code.Domain.Events.DiscardCardsEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj4, source);
                        value = obj4;
                    }
                    // The current array is kept so the values read below are appended after it,
                    // not substituted for it.
                    int[] array = value.CardsIndex;
                    List<int> list = new List<int>();
                    // Repeated integers can arrive unpacked, with one Variant header per element,
                    // or packed, as a single length-delimited (String) block of consecutive
                    // varints. This branch accepts both encodings, whichever form the sender used.
                    if (source.WireType != ProtoBuf.WireType.String)
                    {
                        // The field number is saved so that TryReadFieldHeader consumes the next
                        // header only if it is field 4 again. Any other header is left in place
                        // for the outer loop to handle.
                        num2 = source.FieldNumber;
                        do
                        {
                            list.Add(source.ReadInt32());
                        }
                        while (source.TryReadFieldHeader(num2));
                    }
                    else
                    {
                        // StartSubItem limits reading to the packed block's declared length.
                        // HasSubValue stays true while bytes remain in it, and EndSubItem checks
                        // the block was fully consumed before restoring the outer limit.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                        while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source))
                        {
                            list.Add(source.ReadInt32());
                        }
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                    }
                    // Merge step: the old values come first, then the newly read ones. For
                    // example, an existing CardsIndex of [7, 9] plus streamed values 3 and 4 gives
                    // a new array [7, 9, 3, 4], with num2 = 2 as the offset for the list copy.
                    int[] array2 = array;
                    int num4;
                    if (array != null)
                    {
                        num4 = array2.Length;
                    }
                    else
                    {
                        num4 = 0;
                    }
                    num2 = num4;
                    int[] array3 = new int[num4 + list.Count];
                    // With no earlier array (null or length 0), nothing is copied and the list
                    // fills the new array from index 0.
                    if (num2 != 0)
                    {
                        array.CopyTo(array3, 0);
                    }
                    list.CopyTo(array3, num2);
                    // The combined array is assigned back through the setter, so CardsIndex now
                    // refers to a new array instance rather than the previous one.
                    if (array3 != null)
                    {
                        value.CardsIndex = array3;
                        continue;
                    }
                    continue;
                }
                case 5:
                {
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DiscardCardsEvent obj5 = new Assets.Code.Domain.Events.DiscardCardsEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj5, source);
                        value = obj5;
                    }
                    // Field 5 is merged the same way as field 4, with one difference: each raw
                    // integer is converted to a CardZone before it is appended.
                    Assets.Code.Domain.Cards.CardZone[] array4 = value.CardsZone;
                    List<Assets.Code.Domain.Cards.CardZone> list2 = new List<Assets.Code.Domain.Cards.CardZone>();
                    int num5;
                    // Like field 4, this accepts both the unpacked form (a header per element) and
                    // the packed form (one String-typed block).
                    if (source.WireType != ProtoBuf.WireType.String)
                    {
                        num2 = source.FieldNumber;
                        do
                        {
                            // Wire integers map to zones by this explicit table: 0 InPick, 1
                            // InDiscard, 2 InHand, 3 InActive, 4 InReserve, 5 InCenter, 6 None.
                            // Any other number goes to ThrowEnumException. The same table appears
                            // in the packed branch below and in GiveCardEvent's writer, so all
                            // three must change together.
                            num5 = source.ReadInt32();
                            switch (num5)
                            {
                                case 0:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InPick;
                                    break;
                                case 1:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InDiscard;
                                    break;
                                case 2:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InHand;
                                    break;
                                case 3:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InActive;
                                    break;
                                case 4:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InReserve;
                                    break;
                                case 5:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InCenter;
                                    break;
                                case 6:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.None;
                                    break;
                                default:
                                    source.ThrowEnumException(typeof(Assets.Code.Domain.Cards.CardZone), num5);
                                    break;
                            }
                            list2.Add(cardZone);
                        }
                        while (source.TryReadFieldHeader(num2));
                    }
                    else
                    {
                        ProtoBuf.SubItemToken token2 = ProtoBuf.ProtoReader.StartSubItem(source);
                        while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source))
                        {
                            // Same table as the unpacked branch above; a zone number read from a
                            // packed block decodes exactly as it would unpacked.
                            num5 = source.ReadInt32();
                            switch (num5)
                            {
                                case 0:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InPick;
                                    break;
                                case 1:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InDiscard;
                                    break;
                                case 2:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InHand;
                                    break;
                                case 3:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InActive;
                                    break;
                                case 4:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InReserve;
                                    break;
                                case 5:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.InCenter;
                                    break;
                                case 6:
                                    cardZone = Assets.Code.Domain.Cards.CardZone.None;
                                    break;
                                default:
                                    source.ThrowEnumException(typeof(Assets.Code.Domain.Cards.CardZone), num5);
                                    break;
                            }
                            list2.Add(cardZone);
                        }
                        ProtoBuf.ProtoReader.EndSubItem(token2, source);
                    }
                    // Same append rule as CardsIndex: existing zones stay first and the decoded
                    // ones follow. For example, [InHand] plus streamed 1 gives [InHand,
                    // InDiscard].
                    Assets.Code.Domain.Cards.CardZone[] array5 = array4;
                    int num6;
                    if (array4 != null)
                    {
                        num6 = array5.Length;
                    }
                    else
                    {
                        num6 = 0;
                    }
                    num5 = num6;
                    Assets.Code.Domain.Cards.CardZone[] array6 = new Assets.Code.Domain.Cards.CardZone[num6 + list2.Count];
                    if (num5 != 0)
                    {
                        array4.CopyTo(array6, 0);
                    }
                    list2.CopyTo(array6, num5);
                    if (array6 != null)
                    {
                        value.CardsZone = array6;
                        continue;
                    }
                    continue;
                }
            }
            // Field numbers without a case reach here. The instance is still created, so even a
            // message made only of unknown fields yields an object, and SkipField then discards
            // the payload according to its wire type.
            if (object.ReferenceEquals(value, null))
            {
                Assets.Code.Domain.Events.DiscardCardsEvent obj6 = new Assets.Code.Domain.Events.DiscardCardsEvent();
                ProtoBuf.ProtoReader.NoteObject(obj6, source);
                value = obj6;
            }
            source.SkipField();
        }
        // An empty message never enters the loop, so the instance is created here. Callers
        // therefore receive a non-null event even for zero bytes of input.
        if (object.ReferenceEquals(value, null))
        {
            Assets.Code.Domain.Events.DiscardCardsEvent obj7 = new Assets.Code.Domain.Events.DiscardCardsEvent();
            ProtoBuf.ProtoReader.NoteObject(obj7, source);
            value = obj7;
        }
        return value;
    }

    /// <summary>
    /// Writes a DrawCardEvent as fields 1 PlayerLocalID, 2 Time, 3 Quantity and 4
    /// SelectedCardsIndex, in that order. Every value is written as a varint.
    /// </summary>
    private static void Write(Assets.Code.Domain.Events.DrawCardEvent value, ProtoBuf.ProtoWriter dest)
    {
        // Only the exact type is accepted; any subclass is passed to ThrowUnexpectedSubtype,
        // because this method writes only DrawCardEvent's own fields.
        if (value.GetType() != typeof(Assets.Code.Domain.Events.DrawCardEvent))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Assets.Code.Domain.Events.DrawCardEvent), value.GetType());
        }
        int playerLocalID = value.PlayerLocalID;
        // Zero is left out of the stream. A reader filling a fresh instance then leaves the
        // property at its initial value. A reader merging into an existing instance keeps that
        // instance's old value, because nothing arrives to overwrite it.
        if (playerLocalID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(playerLocalID, dest);
        }
        long time = value.Time;
        if (time != 0L)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt64(time, dest);
        }
        int quantity = value.Quantity;
        if (quantity != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(quantity, dest);
        }
        // A null array and an empty array both produce no bytes, so a reader cannot tell them
        // apart. After reading, the property keeps whatever the target instance already had.
        int[] selectedCardsIndex = value.SelectedCardsIndex;
        if (selectedCardsIndex != null)
        {
            // Each element gets its own field-4 header (the unpacked form), which the non-String
            // branch of the matching Read consumes. Three indices cost three headers and three
            // varints.
            foreach (int num in selectedCardsIndex)
            {
                ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
                ProtoBuf.ProtoWriter.WriteInt32(num, dest);
            }
        }
    }

    /// <summary>
    /// Fills value from source, or a new DrawCardEvent when value is null. It follows the same
    /// pattern as the DiscardCardsEvent reader, with field 3 Quantity and field 4
    /// SelectedCardsIndex, and it returns a non-null instance even for an empty message.
    /// </summary>
    private static Assets.Code.Domain.Events.DrawCardEvent Read(Assets.Code.Domain.Events.DrawCardEvent value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawCardEvent obj = new Assets.Code.Domain.Events.DrawCardEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                        value = obj;
                    }
                    num2 = source.ReadInt32();
                    value.PlayerLocalID = num2;
                    continue;
                case 2:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawCardEvent obj2 = new Assets.Code.Domain.Events.DrawCardEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj2, source);
                        value = obj2;
                    }
                    value.Time = source.ReadInt64();
                    continue;
                case 3:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawCardEvent obj3 = new Assets.Code.Domain.Events.DrawCardEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj3, source);
                        value = obj3;
                    }
                    // Quantity is overwritten, not accumulated. If field 3 repeats, the last value
                    // read is kept.
                    num2 = source.ReadInt32();
                    value.Quantity = num2;
                    continue;
                case 4:
                {
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawCardEvent obj4 = new Assets.Code.Domain.Events.DrawCardEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj4, source);
                        value = obj4;
                    }
                    // SelectedCardsIndex is appended to, not replaced. Reading [1, 2] into an
                    // instance that already holds [5] gives [5, 1, 2].
                    int[] array = value.SelectedCardsIndex;
                    List<int> list = new List<int>();
                    // Both unpacked and packed encodings are accepted. The matching Write emits
                    // the unpacked form.
                    if (source.WireType != ProtoBuf.WireType.String)
                    {
                        num2 = source.FieldNumber;
                        do
                        {
                            list.Add(source.ReadInt32());
                        }
                        while (source.TryReadFieldHeader(num2));
                    }
                    else
                    {
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                        while (ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source))
                        {
                            list.Add(source.ReadInt32());
                        }
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                    }
                    int[] array2 = array;
                    int num4;
                    if (array != null)
                    {
                        num4 = array2.Length;
                    }
                    else
                    {
                        num4 = 0;
                    }
                    num2 = num4;
                    // New array sized old length plus new count. With no existing array the offset
                    // num2 is 0 and only the list is copied.
                    int[] array3 = new int[num4 + list.Count];
                    if (num2 != 0)
                    {
                        array.CopyTo(array3, 0);
                    }
                    list.CopyTo(array3, num2);
                    if (array3 != null)
                    {
                        value.SelectedCardsIndex = array3;
                        continue;
                    }
                    continue;
                }
            }
            // Unrecognised field numbers are skipped by wire type once the instance exists, so
            // messages carrying extra fields still decode.
            if (object.ReferenceEquals(value, null))
            {
                Assets.Code.Domain.Events.DrawCardEvent obj5 = new Assets.Code.Domain.Events.DrawCardEvent();
                ProtoBuf.ProtoReader.NoteObject(obj5, source);
                value = obj5;
            }
            source.SkipField();
        }
        if (object.ReferenceEquals(value, null))
        {
            Assets.Code.Domain.Events.DrawCardEvent obj6 = new Assets.Code.Domain.Events.DrawCardEvent();
            ProtoBuf.ProtoReader.NoteObject(obj6, source);
            value = obj6;
        }
        return value;
    }

    /// <summary>
    /// Writes a DrawCardFromDiscardEvent with only the two shared fields, 1 PlayerLocalID and 2
    /// Time. An instance with both at zero produces an empty message.
    /// </summary>
    private static void Write(Assets.Code.Domain.Events.DrawCardFromDiscardEvent value, ProtoBuf.ProtoWriter dest)
    {
        // Only the exact type is written; derived types go to ThrowUnexpectedSubtype.
        if (value.GetType() != typeof(Assets.Code.Domain.Events.DrawCardFromDiscardEvent))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Assets.Code.Domain.Events.DrawCardFromDiscardEvent), value.GetType());
        }
        int playerLocalID = value.PlayerLocalID;
        if (playerLocalID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(playerLocalID, dest);
        }
        long time = value.Time;
        if (time != 0L)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt64(time, dest);
        }
    }

    /// <summary>
    /// Reads only fields 1 and 2 into value, creating the instance if needed. Every other field
    /// number is skipped, and an empty message still yields a new instance.
    /// </summary>
    private static Assets.Code.Domain.Events.DrawCardFromDiscardEvent Read(Assets.Code.Domain.Events.DrawCardFromDiscardEvent value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            switch (num)
            {
                case 1:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawCardFromDiscardEvent obj = new Assets.Code.Domain.Events.DrawCardFromDiscardEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                        value = obj;
                    }
                    // num2 is scoped to this case because the method has only these two known
                    // fields.
                    int num2 = source.ReadInt32();
                    value.PlayerLocalID = num2;
                    continue;
                case 2:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawCardFromDiscardEvent obj2 = new Assets.Code.Domain.Events.DrawCardFromDiscardEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj2, source);
                        value = obj2;
                    }
                    value.Time = source.ReadInt64();
                    continue;
            }
            // Any field other than 1 or 2 reaches here and is discarded by SkipField after the
            // instance has been ensured.
            if (object.ReferenceEquals(value, null))
            {
                Assets.Code.Domain.Events.DrawCardFromDiscardEvent obj3 = new Assets.Code.Domain.Events.DrawCardFromDiscardEvent();
                ProtoBuf.ProtoReader.NoteObject(obj3, source);
                value = obj3;
            }
            source.SkipField();
        }
        if (object.ReferenceEquals(value, null))
        {
            Assets.Code.Domain.Events.DrawCardFromDiscardEvent obj4 = new Assets.Code.Domain.Events.DrawCardFromDiscardEvent();
            ProtoBuf.ProtoReader.NoteObject(obj4, source);
            value = obj4;
        }
        return value;
    }

    /// <summary>
    /// Writes a DrawForAllEvent as fields 1 PlayerLocalID, 2 Time, 3 IsMainPlayer and 4
    /// SelectedCardIndex, all as varints.
    /// </summary>
    private static void Write(Assets.Code.Domain.Events.DrawForAllEvent value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(Assets.Code.Domain.Events.DrawForAllEvent))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Assets.Code.Domain.Events.DrawForAllEvent), value.GetType());
        }
        int playerLocalID = value.PlayerLocalID;
        if (playerLocalID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(playerLocalID, dest);
        }
        long time = value.Time;
        if (time != 0L)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt64(time, dest);
        }
        bool isMainPlayer = value.IsMainPlayer;
        // Only true is written; false is left out like any other default. Reading into an existing
        // instance whose IsMainPlayer is true therefore leaves it true.
        if (isMainPlayer)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteBoolean(isMainPlayer, dest);
        }
        int selectedCardIndex = value.SelectedCardIndex;
        // A SelectedCardIndex of 0 is omitted, so on reading index 0 and "never set" look the
        // same.
        if (selectedCardIndex != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(selectedCardIndex, dest);
        }
    }

    /// <summary>
    /// Fills value from source, or a new DrawForAllEvent when value is null. Fields 1 to 4 set
    /// PlayerLocalID, Time, IsMainPlayer and SelectedCardIndex, and other fields are skipped.
    /// </summary>
    private static Assets.Code.Domain.Events.DrawForAllEvent Read(Assets.Code.Domain.Events.DrawForAllEvent value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawForAllEvent obj = new Assets.Code.Domain.Events.DrawForAllEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                        value = obj;
                    }
                    num2 = source.ReadInt32();
                    value.PlayerLocalID = num2;
                    continue;
                case 2:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawForAllEvent obj2 = new Assets.Code.Domain.Events.DrawForAllEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj2, source);
                        value = obj2;
                    }
                    value.Time = source.ReadInt64();
                    continue;
                case 3:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawForAllEvent obj3 = new Assets.Code.Domain.Events.DrawForAllEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj3, source);
                        value = obj3;
                    }
                    // ReadBoolean decodes the varint written by WriteBoolean on the Write side.
                    value.IsMainPlayer = source.ReadBoolean();
                    continue;
                case 4:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.DrawForAllEvent obj4 = new Assets.Code.Domain.Events.DrawForAllEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj4, source);
                        value = obj4;
                    }
                    // SelectedCardIndex is a single integer, not a repeated field, so a repeated
                    // field 4 overwrites the earlier value instead of appending to it.
                    num2 = source.ReadInt32();
                    value.SelectedCardIndex = num2;
                    continue;
            }
            if (object.ReferenceEquals(value, null))
            {
                Assets.Code.Domain.Events.DrawForAllEvent obj5 = new Assets.Code.Domain.Events.DrawForAllEvent();
                ProtoBuf.ProtoReader.NoteObject(obj5, source);
                value = obj5;
            }
            source.SkipField();
        }
        if (object.ReferenceEquals(value, null))
        {
            Assets.Code.Domain.Events.DrawForAllEvent obj6 = new Assets.Code.Domain.Events.DrawForAllEvent();
            ProtoBuf.ProtoReader.NoteObject(obj6, source);
            value = obj6;
        }
        return value;
    }

    /// <summary>
    /// Writes a GameInitializationEvent as fields 1 PlayerLocalID, 2 Time, 3 one entry per
    /// PlayerParameter, and 4 RandomSeed. A RandomSeed of 0 is omitted.
    /// </summary>
    private static void Write(Assets.Code.Domain.Events.GameInitializationEvent value, ProtoBuf.ProtoWriter dest)
    {
        if (value.GetType() != typeof(Assets.Code.Domain.Events.GameInitializationEvent))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Assets.Code.Domain.Events.GameInitializationEvent), value.GetType());
        }
        int playerLocalID = value.PlayerLocalID;
        if (playerLocalID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(playerLocalID, dest);
        }
        long time = value.Time;
        if (time != 0L)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt64(time, dest);
        }
        List<Assets.Code.Domain.Events.PlayerParameter> playerParameters = value.PlayerParameters;
        // A null list and an empty list both write nothing for field 3.
        if (playerParameters != null)
        {
            foreach (Assets.Code.Domain.Events.PlayerParameter item in playerParameters)
            {
                // Each parameter is a separate field-3 entry with wire type String
                // (length-delimited), so the list order is the order in the stream.
                ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.String, dest);
                // StartSubItem opens the length-delimited block and EndSubItem closes it with the
                // nested length. The PlayerParameter overload of Write must run between them, so
                // the three calls have to stay in this order.
                ProtoBuf.SubItemToken token = ProtoBuf.ProtoWriter.StartSubItem(item, dest);
                Write(item, dest);
                ProtoBuf.ProtoWriter.EndSubItem(token, dest);
            }
        }
        int randomSeed = value.RandomSeed;
        if (randomSeed != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(randomSeed, dest);
        }
    }

    /// <summary>
    /// Fills value from source, or a new GameInitializationEvent when value is null. Field 3
    /// appends decoded PlayerParameter entries to the existing list, fields 1, 2 and 4 overwrite,
    /// and other fields are skipped.
    /// </summary>
    private static Assets.Code.Domain.Events.GameInitializationEvent Read(Assets.Code.Domain.Events.GameInitializationEvent value, ProtoBuf.ProtoReader source)
    {
        int num;
        while ((num = source.ReadFieldHeader()) > 0)
        {
            int num2;
            switch (num)
            {
                case 1:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.GameInitializationEvent obj = new Assets.Code.Domain.Events.GameInitializationEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj, source);
                        value = obj;
                    }
                    num2 = source.ReadInt32();
                    value.PlayerLocalID = num2;
                    continue;
                case 2:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.GameInitializationEvent obj2 = new Assets.Code.Domain.Events.GameInitializationEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj2, source);
                        value = obj2;
                    }
                    value.Time = source.ReadInt64();
                    continue;
                case 3:
                {
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.GameInitializationEvent obj3 = new Assets.Code.Domain.Events.GameInitializationEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj3, source);
                        value = obj3;
                    }
                    // obj4 keeps the original list reference so that the check after the loop can
                    // tell whether a new list had to be created.
                    List<Assets.Code.Domain.Events.PlayerParameter> list = value.PlayerParameters;
                    List<Assets.Code.Domain.Events.PlayerParameter> obj4 = list;
                    if (list == null)
                    {
                        list = new List<Assets.Code.Domain.Events.PlayerParameter>();
                    }
                    // Entries of field 3 are consumed while consecutive headers repeat this field
                    // number. A later, separate run of field 3 re-enters this case and appends to
                    // the same list.
                    num2 = source.FieldNumber;
                    do
                    {
                        // Each entry is bounded by StartSubItem and EndSubItem. Passing null to
                        // the PlayerParameter overload of Read asks it to produce a new instance
                        // rather than fill an existing one.
                        ProtoBuf.SubItemToken token = ProtoBuf.ProtoReader.StartSubItem(source);
                        Assets.Code.Domain.Events.PlayerParameter item = Read((Assets.Code.Domain.Events.PlayerParameter)null, source);
                        ProtoBuf.ProtoReader.EndSubItem(token, source);
                        list.Add(item);
                    }
                    while (source.TryReadFieldHeader(num2));
                    // The setter is called only when a new list was created. An existing list was
                    // filled in place, so with two parameters already present and three streamed,
                    // PlayerParameters becomes the same list object holding five.
                    obj4 = ((obj4 != list) ? list : null);
                    if (obj4 != null)
                    {
                        value.PlayerParameters = obj4;
                        continue;
                    }
                    continue;
                }
                case 4:
                    if (object.ReferenceEquals(value, null))
                    {
                        Assets.Code.Domain.Events.GameInitializationEvent obj5 = new Assets.Code.Domain.Events.GameInitializationEvent();
                        ProtoBuf.ProtoReader.NoteObject(obj5, source);
                        value = obj5;
                    }
                    num2 = source.ReadInt32();
                    // RandomSeed is overwritten; if field 4 is missing, the instance keeps its
                    // previous or initial seed.
                    value.RandomSeed = num2;
                    continue;
            }
            if (object.ReferenceEquals(value, null))
            {
                Assets.Code.Domain.Events.GameInitializationEvent obj6 = new Assets.Code.Domain.Events.GameInitializationEvent();
                ProtoBuf.ProtoReader.NoteObject(obj6, source);
                value = obj6;
            }
            source.SkipField();
        }
        if (object.ReferenceEquals(value, null))
        {
            Assets.Code.Domain.Events.GameInitializationEvent obj7 = new Assets.Code.Domain.Events.GameInitializationEvent();
            ProtoBuf.ProtoReader.NoteObject(obj7, source);
            value = obj7;
        }
        return value;
    }

    /// <summary>
    /// Writes a GiveCardEvent as fields 1 PlayerLocalID, 2 Time, 3 TargetPlayerLocalID and 4
    /// CardIndexFrom, then 5 CardZoneFrom and 6 CardZoneTo. Both zones are encoded through the same
    /// number table that the DiscardCardsEvent reader decodes.
    /// </summary>
    private static void Write(Assets.Code.Domain.Events.GiveCardEvent value, ProtoBuf.ProtoWriter dest)
    {
        // Only the exact type is written; subclasses are rejected by ThrowUnexpectedSubtype.
        if (value.GetType() != typeof(Assets.Code.Domain.Events.GiveCardEvent))
        {
            ProtoBuf.Meta.TypeModel.ThrowUnexpectedSubtype(typeof(Assets.Code.Domain.Events.GiveCardEvent), value.GetType());
        }
        int playerLocalID = value.PlayerLocalID;
        if (playerLocalID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(1, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(playerLocalID, dest);
        }
        long time = value.Time;
        if (time != 0L)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(2, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt64(time, dest);
        }
        int targetPlayerLocalID = value.TargetPlayerLocalID;
        if (targetPlayerLocalID != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(3, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(targetPlayerLocalID, dest);
        }
        int cardIndexFrom = value.CardIndexFrom;
        // CardIndexFrom of 0 is omitted, so index 0 is indistinguishable from an unset index after
        // reading.
        if (cardIndexFrom != 0)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(4, ProtoBuf.WireType.Variant, dest);
            ProtoBuf.ProtoWriter.WriteInt32(cardIndexFrom, dest);
        }
        Assets.Code.Domain.Cards.CardZone cardZoneFrom = value.CardZoneFrom;
        // InPick is treated as the default zone and left out of the stream. Every other zone
        // writes field 5 followed by its table number, for example InReserve writes 4.
        if (cardZoneFrom != Assets.Code.Domain.Cards.CardZone.InPick)
        {
            ProtoBuf.ProtoWriter.WriteFieldHeader(5, ProtoBuf.WireType.Variant, dest);
            Assets.Code.Domain.Cards.CardZone cardZone = cardZoneFrom;
            if (cardZone == Assets.Code.Domain.Cards.CardZone.InPick)
            {
                ProtoBuf.ProtoWriter.WriteInt32(0, dest);
            }
            else if (cardZone == Assets.Code.Domain.Cards.CardZone.InDiscard)
            {
                ProtoBuf.ProtoWriter.WriteInt32(1, dest);
            }
            else if (cardZone == Assets.Code.Domain.Cards.CardZone.InHand)
            {
                ProtoBuf.ProtoWriter.WriteInt32(2, dest);
            }
            else if (cardZone == Assets.Code.Domain.Cards.CardZone.InActive)
            {
                ProtoBuf.ProtoWriter.WriteInt32(3, dest);
            }
            else if (cardZone == Assets.Code.Domain.Cards.CardZone.InReserve)
            {
                ProtoBuf.ProtoWriter.WriteInt32(4, dest);
            }
            else if (cardZone == Assets.Code.Domain.Cards.CardZone.InCenter)
            {
                ProtoBuf.ProtoWriter.WriteInt32(5, dest);
            }
            else if (cardZone == Assets.Code.Domain.Cards.CardZone.None)
            {
                ProtoBuf.ProtoWriter.WriteInt32(6, dest);
            }
            else
            {
                // A CardZone value outside the seven named members goes to ThrowEnumException.
                ProtoBuf.ProtoWriter.ThrowEnumException(dest, cardZone);
            }
        }
        // Field 6 is the last field, so when CardZoneTo is InPick the method can simply return and
        // write nothing further.
        Assets.Code.Domain.Cards.CardZone cardZoneTo = value.CardZoneTo;
        if (cardZoneTo == Assets.Code.Domain.Cards.CardZone.InPick)
        {
            return;
        }
        // The header goes out first, then the number from the same table as field 5, for example
        // InCenter writes 5 and None writes 6.
        ProtoBuf.ProtoWriter.WriteFieldHeader(6, ProtoBuf.WireType.Variant, dest);
        Assets.Code.Domain.Cards.CardZone cardZone2 = cardZoneTo;
        if (cardZone2 == Assets.Code.Domain.Cards.CardZone.InPick)
        {
            ProtoBuf.ProtoWriter.WriteInt32(0, dest);
        }
        else if (cardZone2 == Assets.Code.Domain.Cards.CardZone.InDiscard)
        {
            ProtoBuf.ProtoWriter.WriteInt32(1, dest);
        }
        else if (cardZone2 == Assets.Code.Domain.Cards.CardZone.InHand)
        {
            ProtoBuf.ProtoWriter.WriteInt32(2, dest);
        }
        else if (cardZone2 == Assets.Code.Domain.Cards.CardZone.InActive)
        {
            ProtoBuf.ProtoWriter.WriteInt32(3, dest);
        }
        else if (cardZone2 == Assets.Code.Domain.Cards.CardZone.InReserve)
        {
            ProtoBuf.ProtoWriter.WriteInt32(4, dest);
        }
        else if (cardZone2 == Assets.Code.Domain.Cards.CardZone.InCenter)
        {
            ProtoBuf.ProtoWriter.WriteInt32(5, dest);
        }
        else if (cardZone2 == Assets.Code.Domain.Cards.CardZone.None)
        {
            ProtoBuf.ProtoWriter.WriteInt32(6, dest);
        }
        else
        {
            ProtoBuf.ProtoWriter.ThrowEnumException(dest, cardZone2);
        }
    }
}
