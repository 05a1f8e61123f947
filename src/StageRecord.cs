/*
 * Fills a stage row from one record: five fixed columns, then three columns for each reward.
 */
using System.Collections.Generic;

public class StageRecord : IBattleEventListener
{
    public int Id;
    public string Name;
    public int Level;
    public int Order;
    public int RewardCount;
    public List<ItemMatcher> Rewards;

    public void OnEvent(TableReader.IRecordReader record)
    {
        // A fresh list on each call keeps rewards from an earlier load out of this row.
        Rewards = new List<ItemMatcher>();

        string kindText = string.Empty;
        int index = 0;
        record.Read(index++, out Id);
        record.Read(index++, out Name);
        record.Read(index++, out Level);
        record.Read(index++, out Order);
        record.Read(index++, out RewardCount);

        // Each reward reads a kind name, an Id and a SecondaryId, so RewardCount 2 reads columns 5
        // to 10.
        for (int i = 0; i < RewardCount; i++)
        {
            ItemMatcher reward = new ItemMatcher();
            record.Read(index++, out kindText);
            // The kind text is parsed into a RewardType by UiHelper.ParseEnumOrDefault instead of
            // being read as a number.
            reward.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(kindText);
            record.Read(index++, out reward.Id);
            record.Read(index++, out reward.SecondaryId);

            if (i < RewardCount)
            {
                Rewards.Add(reward);
            }
        }
    }
}
