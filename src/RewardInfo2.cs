public class RewardInfo2
{
	public int slot;
	public bool AAAAAAAAAAAAAAAAAAbzd;
	public ItemMatcher AAAAAAAAAAAAAAAAAAAAbzz = new ItemMatcher();
	public DailyQuestProgress progress = new DailyQuestProgress();

	public bool isRewarded { get => AAAAAAAAAAAAAAAAAAbzd; set => AAAAAAAAAAAAAAAAAAbzd = value; }
	public bool IsCompleted => AAAAAAAAAAAAAAAAAAbzd;
	public bool makingComplete => AAAAAAAAAAAAAAAAAAbzd;
	public bool isDone => AAAAAAAAAAAAAAAAAAbzd;
	public ItemMatcher Reward => AAAAAAAAAAAAAAAAAAAAbzz;
}
