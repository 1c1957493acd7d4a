/*
 * Converts game state objects to and from the protobuf wire format through protobuf-net's reader
 * and writer, as part of a TypeModel. Read builds a GameStateBase one field at a time. Field 1
 * collects events, each decoded by the Read overload for IEvent. Field 2 collects integers into
 * NextPlayers. Field 10 switches the object to BangGameState and hands that nested message to the
 * BangGameState reader. Write goes the other way for a single event: it picks a field number from
 * the event's runtime type and wraps the type-specific Write output in a length-delimited
 * sub-message, with every StartSubItem paired with an EndSubItem.
 */
using System.Collections.Generic;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using Assets.Code.Domain.Events;
using ProtoBuf;
using ProtoBuf.Meta;

#pragma warning disable 1591, 0612, 3021
public sealed partial class SoldeLix : TypeModel {
    /// <summary>
    /// The incoming instance may be null or partly filled. Fields are merged into it rather than
    /// replacing it, except when field 10 changes its type.
    /// </summary>
    private static GameStateBase Read(GameStateBase instance, global::ProtoBuf.ProtoReader source) {
        int num;
        // ReadFieldHeader returns 0 at the end of the current message, which ends the loop. Fields
        // can arrive in any order, so every case starts by making sure an instance exists.
        while ((num = source.ReadFieldHeader()) > 0) {
            switch (num) {
                // Unknown fields are skipped, but the object is still created first, so a message
                // holding only unknown fields still yields a fresh GameStateBase.
                default:
                    if (instance == null) {
                        instance = new GameStateBase();
                        // NoteObject is called straight after construction in every branch, so the
                        // reader knows the object before any of its contents are read.
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    source.SkipField();
                    break;
                case 2:
                    if (instance == null) {
                        instance = new GameStateBase();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // The existing list is reused and appended to. The variable list keeps the
                    // original reference, so the property is assigned only when a new list had to
                    // be made, for example when NextPlayers was null.
                    List<int> nextPlayers = instance.NextPlayers;
                    List<int> list = nextPlayers;
                    if (nextPlayers == null) {
                        nextPlayers = new List<int>();
                    }
                    // Repeated ints can arrive unpacked, one varint per field header, or packed,
                    // as a single length-delimited block. WireType.String marks the packed form.
                    if (source.WireType != global::ProtoBuf.WireType.String)
                    {
                        int field = source.FieldNumber;
                        // Unpacked form: read the current value, then keep going while the next
                        // header carries the same field number. Values 3 and 1 arrive as two
                        // header-plus-varint pairs, and both are appended in order.
                        do {
                            nextPlayers.Add(source.ReadInt32());
                        } while (source.TryReadFieldHeader(field));
                    } else {
                        // Packed form: the block's length prefix bounds the loop, and HasSubValue
                        // turns false at its end. A block holding the bytes 03 01 appends 3, then
                        // 1.
                        global::ProtoBuf.SubItemToken token2 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        while (global::ProtoBuf.ProtoReader.HasSubValue(global::ProtoBuf.WireType.Variant, source)) {
                            nextPlayers.Add(source.ReadInt32());
                        }
                        global::ProtoBuf.ProtoReader.EndSubItem(token2, source);

                    }
                    // Assigning back only for a newly created list avoids touching the property
                    // when values went straight into the caller's own list.
                    if (list != nextPlayers) {
                        instance.NextPlayers = nextPlayers;
                    }
                    break;
                case 1:
                    if (instance == null) {
                        instance = new GameStateBase();
                        global::ProtoBuf.ProtoReader.NoteObject(instance, source);
                    }
                    // Same reuse-and-assign-back pattern as field 2, applied to the event list.
                    List<IEvent> events = instance.Events;
                    List<IEvent> other = events;
                    if (events == null) {
                        events = new List<IEvent>();
                    }
                    // Events are always nested messages, so there is no packed form here. Each
                    // consecutive occurrence of field 1 is read as its own sub-message.
                    int field2 = source.FieldNumber;
                    do {
                        global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
                        // Passing null leaves creating the event object to the IEvent Read
                        // overload. StartSubItem and EndSubItem confine that overload to this one
                        // event's bytes.
                        IEvent instance2 = Read((IEvent)null, source);
                        global::ProtoBuf.ProtoReader.EndSubItem(token, source);
                        events.Add(instance2);
                    } while (source.TryReadFieldHeader(field2));
                    if (other != events) {
                        instance.Events = events;
                    }
                    break;
                case 10:
                    // Field 10 carries the BangGameState part. If base fields were already read
                    // into a plain GameStateBase, Merge carries that data over into a new
                    // BangGameState, so nothing read so far is lost. An instance that is already a
                    // BangGameState is used as it is.
                    if (instance != null && !(instance is BangGameState)) {
                        BangGameState value = new BangGameState();
                        global::ProtoBuf.ProtoReader.NoteObject(value, source);
                        instance = (GameStateBase)global::ProtoBuf.ProtoReader.Merge(source, instance, value);
                    }
                    // When instance is still null, the cast yields null and the BangGameState
                    // reader receives null. Whatever it returns replaces instance, so base fields
                    // read later land on the derived object.
                    BangGameState instance4 = (BangGameState) instance;
                    global::ProtoBuf.SubItemToken token3 = global::ProtoBuf.ProtoReader.StartSubItem(source);
                    BangGameState instance5 = Read(instance4, source);
                    global::ProtoBuf.ProtoReader.EndSubItem(token3, source);
                    instance = instance5;
                    break;
            }
        }

        // Covers a message with no fields at all, so the caller never gets null back.
        if (instance == null) {
            instance = new GameStateBase();
            global::ProtoBuf.ProtoReader.NoteObject(instance, source);
        }
        return instance;
    }

    /// <summary>
    /// Picks the field number from the event's runtime type, using 1 through 19 with 7 and 10
    /// unused here. Each branch writes a length-delimited header, opens a sub-item, writes the
    /// event's own fields through the matching Write overload, then closes the sub-item and
    /// returns.
    /// </summary>
    private static void Write(IEvent instance, ProtoWriter dest)
    {
        // The type tests run in this order and the first match returns. An object passing more
        // than one test is therefore written under the earliest field number.
        Assets.Code.Domain.Events.DiscardCardsEvent clsDiscardCardsEvent =
            instance as Assets.Code.Domain.Events.DiscardCardsEvent;
        if (instance is Assets.Code.Domain.Events.DiscardCardsEvent) {
            // For example, a DiscardCardsEvent is written as field 1 with wire type String.
            // EndSubItem completes the length of the nested block opened by StartSubItem.
            ProtoWriter.WriteFieldHeader(1, WireType.String, dest);
            global::ProtoBuf.SubItemToken token =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsDiscardCardsEvent, dest);
            ProtoWriter.EndSubItem(token, dest);
            return;
        }
            
        Assets.Code.Domain.Events.DrawCardEvent clsDrawCardEvent =
            instance as Assets.Code.Domain.Events.DrawCardEvent;
        if (instance is Assets.Code.Domain.Events.DrawCardEvent) {
            // DrawCardEvent takes field 2. A reader must map field numbers back to the same types
            // for the event to round-trip.
            ProtoWriter.WriteFieldHeader(2, WireType.String, dest);
            global::ProtoBuf.SubItemToken token2 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsDrawCardEvent, dest);
            ProtoWriter.EndSubItem(token2, dest);
            return;
        }

        Assets.Code.Domain.Events.DrawCardFromDiscardEvent clsDrawCardFromDiscardEvent =
            instance as Assets.Code.Domain.Events.DrawCardFromDiscardEvent;
        if (instance is Assets.Code.Domain.Events.DrawCardFromDiscardEvent) {
            ProtoWriter.WriteFieldHeader(3, WireType.String, dest);
            global::ProtoBuf.SubItemToken token3 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsDrawCardFromDiscardEvent, dest);
            ProtoWriter.EndSubItem(token3, dest);
            return;
        }

        Assets.Code.Domain.Events.DrawForAllEvent clsDrawForAllEvent =
            instance as Assets.Code.Domain.Events.DrawForAllEvent;
        if (instance is Assets.Code.Domain.Events.DrawForAllEvent) {
            ProtoWriter.WriteFieldHeader(4, WireType.String, dest);
            global::ProtoBuf.SubItemToken token4 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsDrawForAllEvent, dest);
            ProtoWriter.EndSubItem(token4, dest);
            return;
        }

        Assets.Code.Domain.Events.GameInitializationEvent clsGameInitializationEvent =
            instance as Assets.Code.Domain.Events.GameInitializationEvent;
        if (instance is Assets.Code.Domain.Events.GameInitializationEvent) {
            ProtoWriter.WriteFieldHeader(5, WireType.String, dest);
            global::ProtoBuf.SubItemToken token5 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsGameInitializationEvent, dest);
            ProtoWriter.EndSubItem(token5, dest);
            return;
        }

        Assets.Code.Domain.Events.GiveCardEvent clsGiveCardEvent =
            instance as Assets.Code.Domain.Events.GiveCardEvent;
        if (instance is Assets.Code.Domain.Events.GiveCardEvent) {
            ProtoWriter.WriteFieldHeader(6, WireType.String, dest);
            global::ProtoBuf.SubItemToken token6 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsGiveCardEvent, dest);
            ProtoWriter.EndSubItem(token6, dest);
            return;
        }

        Assets.Code.Domain.Events.JailEvent clsJailEvent =
            instance as Assets.Code.Domain.Events.JailEvent;
        // The numbering jumps from 6 to 8 here, so no event type written by this method uses field
        // 7.
        if (instance is Assets.Code.Domain.Events.JailEvent) {
            ProtoWriter.WriteFieldHeader(8, WireType.String, dest);
            global::ProtoBuf.SubItemToken token7 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsJailEvent, dest);
            ProtoWriter.EndSubItem(token7, dest);
            return;
        }

        Assets.Code.Domain.Events.PlayCardEvent clsPlayCardEvent =
            instance as Assets.Code.Domain.Events.PlayCardEvent;
        if (instance is Assets.Code.Domain.Events.PlayCardEvent) {
            ProtoWriter.WriteFieldHeader(9, WireType.String, dest);
            global::ProtoBuf.SubItemToken token8 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsPlayCardEvent, dest);
            ProtoWriter.EndSubItem(token8, dest);
            return;
        }

        Assets.Code.Domain.Events.PlayerChangeLife clsPlayerChangeLife =
            instance as Assets.Code.Domain.Events.PlayerChangeLife;
        if (instance is Assets.Code.Domain.Events.PlayerChangeLife) {
            // Numbering continues at 11 and skips 10, so field 10 never appears in an event
            // written here.
            ProtoWriter.WriteFieldHeader(11, WireType.String, dest);
            global::ProtoBuf.SubItemToken token9 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsPlayerChangeLife, dest);
            ProtoWriter.EndSubItem(token9, dest);
            return;
        }

        Assets.Code.Domain.Events.PutCardInReserveEvent clsPutCardInReserveEvent =
            instance as Assets.Code.Domain.Events.PutCardInReserveEvent;
        if (instance is Assets.Code.Domain.Events.PutCardInReserveEvent) {
            ProtoWriter.WriteFieldHeader(12, WireType.String, dest);
            global::ProtoBuf.SubItemToken token10 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsPutCardInReserveEvent, dest);
            ProtoWriter.EndSubItem(token10, dest);
            return;
        }

        Assets.Code.Domain.Events.StartOfTurnEvent clsStartOfTurnEvent =
            instance as Assets.Code.Domain.Events.StartOfTurnEvent;
        if (instance is Assets.Code.Domain.Events.StartOfTurnEvent) {
            ProtoWriter.WriteFieldHeader(13, WireType.String, dest);
            global::ProtoBuf.SubItemToken token11 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsStartOfTurnEvent, dest);
            ProtoWriter.EndSubItem(token11, dest);
            return;
        }

        Assets.Code.Domain.Events.StealCardEvent clsStealCardEvent =
            instance as Assets.Code.Domain.Events.StealCardEvent;
        if (instance is Assets.Code.Domain.Events.StealCardEvent) {
            ProtoWriter.WriteFieldHeader(14, WireType.String, dest);
            global::ProtoBuf.SubItemToken token12 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsStealCardEvent, dest);
            ProtoWriter.EndSubItem(token12, dest);
            return;
        }

        Assets.Code.Domain.Events.TurnEndedEvent clsTurnEndedEvent =
            instance as Assets.Code.Domain.Events.TurnEndedEvent;
        if (instance is Assets.Code.Domain.Events.TurnEndedEvent) {
            // TurnEndedEvent takes field 15. Adding a new event type needs a branch with a field
            // number not already used in this method.
            ProtoWriter.WriteFieldHeader(15, WireType.String, dest);
            global::ProtoBuf.SubItemToken token13 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsTurnEndedEvent, dest);
            ProtoWriter.EndSubItem(token13, dest);
            return;
        }

        Assets.Code.Domain.Events.UseAbility clsUseAbility =
            instance as Assets.Code.Domain.Events.UseAbility;
        if (instance is Assets.Code.Domain.Events.UseAbility) {
            ProtoWriter.WriteFieldHeader(16, WireType.String, dest);
            global::ProtoBuf.SubItemToken token14 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsUseAbility, dest);
            ProtoWriter.EndSubItem(token14, dest);
            return;
        }

        Assets.Code.Domain.Events.EndOfActionEvent clsEndOfActionEvent =
            instance as Assets.Code.Domain.Events.EndOfActionEvent;
        if (instance is Assets.Code.Domain.Events.EndOfActionEvent) {
            ProtoWriter.WriteFieldHeader(17, WireType.String, dest);
            global::ProtoBuf.SubItemToken token15 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsEndOfActionEvent, dest);
            ProtoWriter.EndSubItem(token15, dest);
            return;
        }

        Assets.Code.Domain.Events.GameOverEvent clsGameOverEvent =
            instance as Assets.Code.Domain.Events.GameOverEvent;
        if (instance is Assets.Code.Domain.Events.GameOverEvent) {
            ProtoWriter.WriteFieldHeader(18, WireType.String, dest);
            global::ProtoBuf.SubItemToken token16 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsGameOverEvent, dest);
            ProtoWriter.EndSubItem(token16, dest);
            return;
        }

        Assets.Code.Domain.Events.DrawCardSlotMachineEvent clsDrawCardSlotMachineEvent =
            instance as Assets.Code.Domain.Events.DrawCardSlotMachineEvent;
        // DrawCardSlotMachineEvent is tested last and takes field 19, the highest number used
        // here.
        if (instance is Assets.Code.Domain.Events.DrawCardSlotMachineEvent) {
            ProtoWriter.WriteFieldHeader(19, WireType.String, dest);
            global::ProtoBuf.SubItemToken token12 =
                ProtoWriter.StartSubItem(null, dest);
            Write(clsDrawCardSlotMachineEvent, dest);
            ProtoWriter.EndSubItem(token12, dest);
            return;
        }

        // Only an object that matched none of the tests reaches this point. GetType returns a
        // concrete runtime type, never the interface itself, so such an object leads to
        // ThrowUnexpectedSubtype rather than being silently skipped.
        if (instance.GetType() != typeof (IEvent)) {
            ThrowUnexpectedSubtype(typeof (IEvent), instance.GetType());
        }

    }
}
#pragma warning restore 1591, 0612, 3021
