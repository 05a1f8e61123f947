/// <summary>
/// A row of a table whose columns no code reads beyond its index.
/// </summary>
public abstract class IdRow : IBattleEventListener
{
	public int Id;

	public void OnEvent(TableReader.IRecordReader record)
	{
		record.Read(0, out Id);
	}
}
