/*
 * Icon and instruction text associated with a slot-machine check.
 */
using UnityEngine;

public interface ISlotMachine
{
    Sprite SlotMachineIcon { get; set; }
    string SlotMachineInstruction { get; }
}
