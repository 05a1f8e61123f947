public class SystemCheckRangeTable : KeyedTable<SystemCheckRangeTable, SystemCheckRangeData>
{
	private SystemCheckRangeTable()
	{
	}

	protected override int KeyOf(SystemCheckRangeData row) => row.Id;
}
