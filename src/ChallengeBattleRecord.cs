/// <summary>
/// Holds no state, so Clear has nothing to reset and returns at once.
/// </summary>
public class ChallengeBattleRecord
{
	public void Clear()
	{
	}
}
