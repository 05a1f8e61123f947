public class ModeDataTable : KeyedTable<ModeDataTable, QuestModeData>
{
	private ModeDataTable()
	{
	}

	protected override int KeyOf(QuestModeData row) => row.Id;

	public QuestModeData GetData(int id) => Lookup(id);
}
