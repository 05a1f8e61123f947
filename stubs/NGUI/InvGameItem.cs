// Stand-in for NGUI's example inventory InvGameItem: one owned item of a kind, with its quality and level.
public class InvGameItem
{
	public enum ItemQuality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public InvBaseItem baseItem;
	public ItemQuality quality = ItemQuality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.baseItem = baseItem;
	}
}
