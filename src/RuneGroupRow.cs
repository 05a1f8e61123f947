/*
 * Parses a rune group row: Id, an entry count, and entry columns that become a list of
 * ItemMatcher.
 */
using System;
using System.Collections.Generic;

public class RuneGroupRow : IBattleEventListener
{
	public int Id;
	public int Count;
	public List<ItemMatcher> Entries;

	public RuneGroupRow()
	{
	}

	public void OnEvent(TableReader.IRecordReader reader)
	{
		Entries = new List<ItemMatcher>();

		String tempString = string.Empty;
		int tempArrayIndex = 0;
		reader.Read(tempArrayIndex++, out Id);
		reader.Read(tempArrayIndex++, out Count);

		// The loop runs once, so columns 2 to 4 are always read, but the entry is kept only when
		// Count is above zero; Count 0 leaves Entries empty.
		for(int i = 0; i < 1; ++i)
		{
			ItemMatcher entry = new ItemMatcher();
			reader.Read(tempArrayIndex++, out tempString);
			entry.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(tempString);
			reader.Read(tempArrayIndex++, out entry.Id);
			reader.Read(tempArrayIndex++, out entry.SecondaryId);

			if (i < Count)
			{
				Entries.Add(entry);
			}
		}
	}

}
