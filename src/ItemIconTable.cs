/// <summary>
/// Keyed table of ItemIconData rows, each row filed under its Id.
/// </summary>
public class ItemIconTable : KeyedTable<ItemIconTable, ItemIconData>
{
	private ItemIconTable()
	{
	}

	protected override int KeyOf(ItemIconData row) => row.Id;
}
