/// <summary>
/// Grid row: one companion making group and whether the building step opens it.
/// </summary>
public class CompanionMakingGroupInfo : ItemBase
{
	public Companion2 data;
	public bool IsUnLock;

	public CompanionMakingGroupInfo(Companion2 pData, bool pFlag)
	{
		data = pData;
		IsUnLock = pFlag;
	}
}
