public class RuneShopTable : KeyedTable<RuneShopTable, RuneShopData>
{
	private RuneShopTable()
	{
	}

	protected override int KeyOf(RuneShopData row) => row.index;
}
