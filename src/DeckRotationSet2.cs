/*
 * Wraps one ItemData entry so it can be used as an ItemBase.
 */
using UnityEngine;

public class DeckRotationSet2 : ItemBase
{
	public ItemData data;

	public DeckRotationSet2(ItemData pUserDeckSlotData)
	{
		data = pUserDeckSlotData;
	}
}
