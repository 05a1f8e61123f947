/*
 * At start, equips each listed item ID onto this object's InvEquipment with a random quality and
 * item level, adding that component if it is absent. The script then removes itself so the
 * equipping runs only once.
 */
using UnityEngine;

/// <summary>
/// Equips the specified items at the start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIds;

	void Start ()
	{
		if (itemIds != null && itemIds.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();

			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int itemLevel = 12;

			for (int i = 0, imax = itemIds.Length; i < imax; ++i)
			{
				int val = itemIds[i];
				InvBaseItem bi = InvDatabase.FindByID(val);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(val, bi);
					// Random.Range with int bounds excludes the upper bound, so quality is drawn
					// from 0 to 11.
					item.quality = (InvGameItem.ItemQuality)Random.Range(0, itemLevel);
					item.itemLevel = ActivationHelper.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Replace(item);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + val);
				}
			}
		}
		Destroy(this);
	}
}
