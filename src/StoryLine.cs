/// <summary>
/// One line of the StoryLineFile language table: an id and its text.
/// </summary>
public class StoryLine : IBattleEventListener
{
	public int Id;

	public string Text;

	public void OnEvent(TableReader.IRecordReader record)
	{
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out Text);
	}
}
