/// <summary>
/// Keyed table of Companion2 rows filed by Id, with getters by id and for all records.
/// </summary>
public class CompanionDatabase : KeyedTable<CompanionDatabase, Companion2>
{
	private CompanionDatabase()
	{
	}

	protected override int KeyOf(Companion2 row) => row.Id;

	public Companion2 Get(int id) => Lookup(id);
	public Companion2 GetData(int id) => Lookup(id);

	/// <summary>
	/// Returns the records dictionary itself, so a caller's changes show up in the table.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, Companion2> GetAll()
	{
		return records;
	}

	public System.Collections.Generic.Dictionary<int, Companion2> GetAllData() => records;
}
