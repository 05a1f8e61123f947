/// <summary>
/// Table of AccessRewardData rows keyed by their Id; only the class itself can construct it.
/// </summary>
public class AccessRewardTable : KeyedTable<AccessRewardTable, AccessRewardData>
{
	private AccessRewardTable()
	{
	}

	protected override int KeyOf(AccessRewardData row) => row.Id;
}
