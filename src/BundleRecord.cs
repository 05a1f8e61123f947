/*
 * Fills a bundle from one table row: an id, an entry count, then that many three-column entries
 * (kind, id, secondary id). Only entries whose parsed kind is not None are kept.
 */
using System.Collections.Generic;

public class BundleRecord : IBattleEventListener
{
	public int Id;
	public int EntryCount;
	public List<ItemMatcher> Entries;
	
	public BundleRecord()
	{
	}

    public void OnEvent(TableReader.IRecordReader reader  )
	{
        Entries = new List<ItemMatcher>();

        string str = string.Empty;
		int index = 0;
		reader.Read( index++, out Id );
		reader.Read( index++, out EntryCount );
		// Columns are read in order, so with EntryCount 2 the entries use columns 2 to 7.
		for(int i = 0; i < EntryCount; i++)
		{
			ItemMatcher Cardinality = new ItemMatcher();
			reader.Read( index++, out str ); Cardinality.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(str);
			reader.Read( index++, out Cardinality.Id );
			reader.Read( index++, out Cardinality.SecondaryId );
			if(i < EntryCount && Cardinality.ItemKind != RewardType.None)
				Entries.Add(Cardinality);
		}
	}
}
