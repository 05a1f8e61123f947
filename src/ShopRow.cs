/*
 * Shop row made of seven leading columns, then one reward triple, an extra count and one extra
 * triple, each triple holding a kind, an Id and a SecondaryId. Bonus and each ItemKind come from
 * text columns through UiHelper.ParseEnumOrDefault.
 */
using System.Collections.Generic;

public class ShopRow : IBattleEventListener
{
    public int Id;
    public string Label;
    public int Price;
    public ExchangeMode Bonus;
    public int Stock;
    public int Tier;
    public int Count;
    public List<ItemMatcher> Rewards;
    public int ExtraCount;
    public List<ItemMatcher> Extras;

    public ShopRow()
    {
    }

    public void OnEvent(TableReader.IRecordReader reader)
    {
        Rewards = new List<ItemMatcher>();
        Extras = new List<ItemMatcher>();

        string text = string.Empty;
        int index = 0;

        reader.Read(index++, out Id);
        reader.Read(index++, out Label);
        reader.Read(index++, out Price);
        reader.Read(index++, out text);
        Bonus = UiHelper.ParseEnumOrDefault<ExchangeMode>(text);
        reader.Read(index++, out Stock);
        reader.Read(index++, out Tier);
        reader.Read(index++, out Count);

        // Both loops run exactly once, so each triple's columns are always consumed and the column
        // positions stay fixed. Id is read from column 0, Count from 6, the reward triple from 7
        // to 9, ExtraCount from 10 and the extra triple from 11 to 13.
        for (int i = 0; i < 1; i++)
        {
            ItemMatcher reward = new ItemMatcher();
            reader.Read(index++, out text);
            reward.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
            reader.Read(index++, out reward.Id);
            reader.Read(index++, out reward.SecondaryId);

            // The reward is kept only when Count is above 0. Count 3 still yields a single reward,
            // and Count 0 leaves Rewards empty.
            if (i < Count)
            {
                Rewards.Add(reward);
            }
        }

        reader.Read(index++, out ExtraCount);

        for (int k = 0; k < 1; k++)
        {
            ItemMatcher extra = new ItemMatcher();
            reader.Read(index++, out text);
            extra.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
            reader.Read(index++, out extra.Id);
            reader.Read(index++, out extra.SecondaryId);

            // The extra follows the same rule: it is added only when ExtraCount is positive.
            if (k < ExtraCount)
            {
                Extras.Add(extra);
            }
        }
    }
}
