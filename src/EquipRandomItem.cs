using UnityEngine;

/// <summary>
/// Simple script that adds one random item once this object gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment targetEquipment;

	void OnClick ()
	{
		if (targetEquipment == null) return;

		// Default the maximum item level
		int itemLevel = 12;

		// Grab the item database
		var list = InvDatabase.list[0].items;
		// Random.Range(0, 0) returns 0, so an empty list would make list[0] throw.
		if (list.Count == 0) return;

		// Grab a random item
		int index = Random.Range(0, list.Count);
		// The maximum is exclusive, so the index is always valid here.
		InvBaseItem bi = list[index];

		// Create the item
		InvGameItem item = new InvGameItem(index, bi);

		// Set a random quality based on item level
		item.quality = (InvGameItem.ItemQuality)Random.Range(0, itemLevel);

		// Set a random item level
		item.itemLevel = ActivationHelper.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Equip this item
		targetEquipment.Replace(item);
	}
}
