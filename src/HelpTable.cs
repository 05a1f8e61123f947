/// <summary>
/// Keyed table of HelpData rows, each row filed under its Id.
/// </summary>
public class HelpTable : KeyedTable<HelpTable, HelpData>
{
	private HelpTable()
	{
	}

	protected override int KeyOf(HelpData row) => row.Id;
}
