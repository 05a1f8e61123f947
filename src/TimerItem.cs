/*
 * Wraps one CraftingSlotData as an ItemBase by keeping the given reference.
 */
using UnityEngine;

public class TimerItem : ItemBase
{
    public CraftingSlotData data;

    public TimerItem(CraftingSlotData pReservation)
    {
        data = pReservation;
    }
}
