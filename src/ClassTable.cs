/// <summary>
/// Keyed table of ClassRecord texts filed by Id; every getter is another name for Lookup by id.
/// </summary>
public class ClassTable : KeyedTable<ClassTable, ClassRecord>
{
	/// <summary>
	/// Private, so no code outside the class can create a ClassTable with new.
	/// </summary>
	private ClassTable()
	{
	}

	protected override int KeyOf(ClassRecord row) => row.Id;

	public ClassRecord Get(int id) => Lookup(id);
	public ClassRecord GetRow(int id) => Lookup(id);
	public ClassRecord GetData(int id) => Lookup(id);
	public ClassRecord FindById(int id) => Lookup(id);
	public ClassRecord GetRecord(int id) => Lookup(id);
	public ClassRecord Find(int id) => Lookup(id);
	public ClassRecord GetCardData(int id) => Lookup(id);
	public ClassRecord FindEntry(int id) => Lookup(id);
	public ClassRecord FindByLevelUpGroupNumber(int id) => Lookup(id);
}
