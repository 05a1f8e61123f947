using System.Collections.Generic;

/// <summary>
/// A companion's talk group: the talk lines (TalkTable ids) one is picked from.
/// </summary>
public class TalkGroupData : IBattleEventListener
{
	public int Id;

	public List<int> talkIndexes;

	public void OnEvent(TableReader.IRecordReader record)
	{
		string text = string.Empty;
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out text);
		talkIndexes = UiHelper.ParseIntList(text);
	}
}
