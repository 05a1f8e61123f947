/// <summary>
/// Holds a daily quest's current count, target and state as plain ints.
/// </summary>
public class DailyQuestProgress
{
	public int current;
	public int target;
	public int state;
}
