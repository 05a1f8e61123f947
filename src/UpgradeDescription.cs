/// <summary>
/// One text of the ItemDescFile language table: an index and its text.
/// </summary>
public class UpgradeDescription : IBattleEventListener
{
	public int Index;

	public string Text;

	public string text => Text;
	public string name => Text;
	public string Name => Text;
	public string build_desc => Text;
	public string Description => Text;
	public string Command => Text;

	public void OnEvent(TableReader.IRecordReader record)
	{
		int index = 0;
		record.Read(index++, out Index);
		record.Read(index++, out Text);
	}
}
