/// <summary>
/// One attraction tool (an item given to companions): its id, name text id and icon.
/// </summary>
public class AttractionToolData : IBattleEventListener
{
	public int Id;

	public int NameKey;

	public string IconName;

	public int Level => NameKey;

	public int currency_type => Id;

	public string image_path => IconName;

	public void OnEvent(TableReader.IRecordReader record)
	{
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out NameKey);
		record.Read(index++, out IconName);
	}
}
