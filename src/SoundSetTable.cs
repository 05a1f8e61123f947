public class SoundSetTable : KeyedTable<SoundSetTable, SoundSetData>
{
	private SoundSetTable()
	{
	}

	protected override int KeyOf(SoundSetData row) => row.Id;

	public SoundSetData Get(int id) => Lookup(id);
}
