/*
 * Reads one recipe row column by column: an id, a group, a reward type, then four fixed material
 * slots and a variable number of result slots, each slot being a kind, an id and a secondary id.
 */
using System.Collections.Generic;

public class MakingRecipe : IBattleEventListener
{
    public int Id;

    public string Group;

    public RewardType Type;

    public int MaterialCount;

    public List<ItemMatcher> Materials;
    public List<ItemMatcher> Costs => Materials;
    public List<ItemMatcher> actions => Materials;

    public int ResultCount;

    public List<ItemMatcher> Results;

    public MakingRecipe()
    {
    }
    public void OnEvent(TableReader.IRecordReader reader)
    {
        this.Materials = new List<ItemMatcher>();
        this.Results = new List<ItemMatcher>();

        string a = string.Empty;
        int index = 0;
        reader.Read(index++, out this.Id);
        reader.Read(index++, out this.Group);
        reader.Read(index++, out a);
        this.Type = UiHelper.ParseEnumOrDefault<RewardType>(a);
        reader.Read(index++, out this.MaterialCount);

        // All four material slots are read even when MaterialCount is lower, so ResultCount always
        // sits at column 16; a slot is kept only if it is below MaterialCount and its kind is not
        // None, e.g. count 2 with slot 1 None keeps just slot 0.
        for (int i = 0; i < 4; i++)
        {
            ItemMatcher item = new ItemMatcher();
            reader.Read(index++, out a);
            item.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(a);
            reader.Read(index++, out item.Id);
            reader.Read(index++, out item.SecondaryId);

            if (i < this.MaterialCount && item.ItemKind != RewardType.None)
            {
                this.Materials.Add(item);
            }
        }

        reader.Read(index++, out this.ResultCount);
        // Unlike materials, only ResultCount result slots are read, starting at column 17, and a
        // None kind is still dropped.
        for (int i = 0; i < this.ResultCount; i++)
        {
            ItemMatcher item = new ItemMatcher();
            reader.Read(index++, out a);
            item.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(a);
            reader.Read(index++, out item.Id);
            reader.Read(index++, out item.SecondaryId);

            if (i < this.ResultCount && item.ItemKind != RewardType.None)
            {
                this.Results.Add(item);
            }
        }
    }

}
