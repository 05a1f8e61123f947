/// <summary>
/// Holds one speed-up item row. OnEvent reads columns 0 to 6 in order, then one reward block in
/// columns 7 to 9. ItemId and ReduceMinutes return Index and Limit.
/// </summary>
public class SpeedUpEntry : IBattleEventListener
{
	public int Index;
	public int ItemId => Index;

	public int GroupId;

	public int Grade;

	public string Description;

	public CostSource Category;

	public int Limit;
	public int ReduceMinutes => Limit;

	public int Count;

	public System.Collections.Generic.List<ItemMatcher> Rewards;

	public void OnEvent(TableReader.IRecordReader reader)
	{
		Rewards = new System.Collections.Generic.List<ItemMatcher>();
		string text = string.Empty;
		int column = 0;
		reader.Read(column++, out Index);
		reader.Read(column++, out GroupId);
		reader.Read(column++, out Grade);
		reader.Read(column++, out Description);
		reader.Read(column++, out text);
		Category = UiHelper.ParseEnumOrDefault<CostSource>(text);
		reader.Read(column++, out Limit);
		reader.Read(column++, out Count);
		// The block is always read, but the reward is kept only when Count is 1 or more, so
		// Rewards holds zero or one item.
		for (int rewardIndex = 0; rewardIndex < 1; rewardIndex++)
		{
			ItemMatcher reward = new ItemMatcher();
			reader.Read(column++, out text);
			reward.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
			reader.Read(column++, out reward.Id);
			reader.Read(column++, out reward.SecondaryId);
			if (rewardIndex < Count)
			{
				Rewards.Add(reward);
			}
		}
	}
}
