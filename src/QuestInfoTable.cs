public class QuestInfoTable : KeyedTable<QuestInfoTable, QuestInfoData>
{
	private QuestInfoTable()
	{
	}

	protected override int KeyOf(QuestInfoData row) => row.Id;
}
