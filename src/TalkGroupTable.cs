public class TalkGroupTable : KeyedTable<TalkGroupTable, TalkGroupData>
{
	private TalkGroupTable()
	{
	}

	protected override int KeyOf(TalkGroupData row) => row.Id;

	public TalkGroupData GetRecord(int id) => Lookup(id);
}
