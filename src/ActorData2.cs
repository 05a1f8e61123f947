/// <summary>
/// Fills the fields from one table row, reading columns in order: Id, a text category parsed into
/// EffectTiming, Name, then Description.
/// </summary>
public class ActorData2 : IBattleEventListener
{
	public int Id;

	public EffectTiming Category;

	public string Name;

	public string Description;

	public void OnEvent(TableReader.IRecordReader row)
	{
		string text = string.Empty;
		int column = 0;
		row.Read(column++, out Id);
		row.Read(column++, out text);
		Category = UiHelper.ParseEnumOrDefault<EffectTiming>(text);
		row.Read(column++, out Name);
		row.Read(column++, out Description);
	}
}
