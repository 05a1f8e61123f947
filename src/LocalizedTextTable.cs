public class LocalizedTextTable : KeyedTable<LocalizedTextTable, LocalizedTextRecord>
{
	private LocalizedTextTable()
	{
	}

	protected override int KeyOf(LocalizedTextRecord row) => row.Id;
}
