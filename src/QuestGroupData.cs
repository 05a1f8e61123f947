/// <summary>
/// Holds one quest group row, filled from six consecutive columns in field order; GroupIndex just
/// returns Id.
/// </summary>
public class QuestGroupData : IBattleEventListener
{
	public int Id;
	public int GroupIndex => Id;

	public string Title;

	public int Category;

	public string Path;

	public int Version;

	public string Label;

	public void OnEvent(TableReader.IRecordReader reader)
	{
		int num = 0;
		reader.Read(num++, out Id);
		reader.Read(num++, out Title);
		reader.Read(num++, out Category);
		reader.Read(num++, out Path);
		reader.Read(num++, out Version);
		reader.Read(num++, out Label);
	}
}
