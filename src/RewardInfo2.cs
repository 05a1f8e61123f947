public class RewardInfo2
{
	public int slot;
	public bool rewarded;
	public ItemMatcher rewardItem = new ItemMatcher();
	public DailyQuestProgress progress = new DailyQuestProgress();

	public bool isRewarded { get => rewarded; set => rewarded = value; }
	public bool IsCompleted => rewarded;
	public bool makingComplete => rewarded;
	public bool isDone => rewarded;
	public ItemMatcher Reward => rewardItem;
}
