// Stand-in for NGUI's example inventory InvEquipment: the items worn, one per slot.
using System.Collections.Generic;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	public List<InvGameItem> equippedItems = new List<InvGameItem>();

	// Puts the item on, taking off the one in the same slot; returns that one.
	public InvGameItem Replace(InvGameItem item)
	{
		InvGameItem previous = equippedItems.Find(i => i.baseItem.slot == item.baseItem.slot);
		if (previous != null) equippedItems.Remove(previous);
		equippedItems.Add(item);
		return previous;
	}
}
