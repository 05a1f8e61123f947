/*
 * Reads a rune option row: five scalar columns, then EntryCount groups of three columns, each
 * group becoming one ItemMatcher.
 */
using System.Collections.Generic;

public class RuneOption : IBattleEventListener
{
	public int Id;
	public int Category;
	public int Level;
	public int RuneIndex;
	public int EntryCount;
	public List<ItemMatcher> Entries;
	public void OnEvent(TableReader.IRecordReader reader)
	{
		Entries = new List<ItemMatcher>();
		string text = string.Empty;
		int num = 0;
		reader.Read(num++, out Id);
		reader.Read(num++, out Category);
		reader.Read(num++, out Level);
		reader.Read(num++, out RuneIndex);
		reader.Read(num++, out EntryCount);
		// Each group holds kind text, Id and SecondaryId. EntryCount 2 consumes columns 5 to 10.
		// Zero or a negative value reads no groups and leaves Entries empty.
		for (int i = 0; i < EntryCount; i++)
		{
			ItemMatcher itemMatcher = new ItemMatcher();
			reader.Read(num++, out text);
			itemMatcher.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
			reader.Read(num++, out itemMatcher.Id);
			reader.Read(num++, out itemMatcher.SecondaryId);
			if (i < EntryCount)
			{
				Entries.Add(itemMatcher);
			}
		}
	}
}
