/*
 * Reads a level-up row whose item list has a variable length. EntryCount triples of kind, id and
 * secondary id follow the category column.
 */
using System.Collections.Generic;

public class LevelUpData : IBattleEventListener
{
	public int Id;
	public int Level;
	public ItemRarity Category;
    public int EntryCount;
    public List<ItemMatcher> Entries;
    public List<ItemMatcher> ConsumeList => Entries;

	public void OnEvent(TableReader.IRecordReader varElement)
	{
		Entries = new List<ItemMatcher>();
		var type = string.Empty;
		var idx = 0;
		varElement.Read(idx++, out Id);
		varElement.Read(idx++, out Level);
		varElement.Read(idx++, out type);
		Category = UiHelper.ParseEnumOrDefault<ItemRarity>(type);
		varElement.Read(idx++, out EntryCount);
		for (int i = 0; i < EntryCount; i++)
        {   
			var dummy = new ItemMatcher();
			varElement.Read(idx++, out type);
			dummy.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(type);
			varElement.Read(idx++, out dummy.Id);
			varElement.Read(idx++, out dummy.SecondaryId);
			// A triple whose kind is 0 is skipped, but its columns are still consumed. EntryCount
			// 2 with one zero kind leaves one entry.
			if(dummy.ItemKind != 0)
			{
				Entries.Add(dummy);
			}
		}

	}

}
