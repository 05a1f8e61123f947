/*
 * Reads a variable-length list of cost entries from one row. After the Id, a count column gives
 * how many three-column entries follow, so a row is 2 plus three times EntryCount columns wide.
 * Costs and Items are aliases of Entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecipeCostSet : IBattleEventListener
{
    public int Id;
    public int EntryCount;
    public List<ItemMatcher> Entries;
    public List<ItemMatcher> Costs => Entries;
    public List<ItemMatcher> Items => Entries;

    public void OnEvent(TableReader.IRecordReader reader)
    {
        Entries = new List<ItemMatcher>();
        string text = string.Empty;

        int index = 0;
        reader.Read(index++, out Id);
        reader.Read(index++, out EntryCount);
        // With EntryCount 2, entries come from columns 2-4 and 5-7. A count of zero or less yields
        // an empty list.
        for (int i = 0; i < EntryCount; ++i)
        {
            ItemMatcher entry = new ItemMatcher();
            reader.Read(index++, out text);
            entry.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
            reader.Read(index++, out entry.Id);
            reader.Read(index++, out entry.SecondaryId);

            if (i < EntryCount) Entries.Add(entry);
        }
    }
}
