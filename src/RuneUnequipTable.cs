public class RuneUnequipTable : KeyedTable<RuneUnequipTable, RuneUnequipData>
{
	private RuneUnequipTable()
	{
	}

	protected override int KeyOf(RuneUnequipData row) => row.Id;
}
