/*
 * Builds an item database holding one weapon, a hero with equipment and an EquipRandomItem object
 * aimed at the hero. It then taps that object and checks the hero got exactly that weapon at a
 * level within its 3 to 5 range.
 */
using UnityEngine;
using Xunit;

// A tap reaches the first commit's NGUI click handlers through the engine's messages.
public class NguiTests
{
	[Fact]
	public void TappingEquipRandomItemEquipsAnItemFromTheDatabase()
	{
		Engine.Reset();
		InvBaseItem sword = new InvBaseItem { id = 7, slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 };
		new GameObject("Inventory").AddComponent<InvDatabase>().items.Add(sword);
		InvEquipment hero = new GameObject("Hero").AddComponent<InvEquipment>();
		new GameObject("Equip").AddComponent<EquipRandomItem>().targetEquipment = hero;
		Engine.Frame();

		Player.Tap("Equip");
		Engine.Frame();

		InvGameItem item = Assert.Single(hero.equippedItems);
		Assert.Same(sword, item.baseItem);
		Assert.InRange(item.itemLevel, 3, 5);
	}
}
