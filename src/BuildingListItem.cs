/// <summary>
/// Grid row: one building level and whether the building has reached it.
/// </summary>
public class BuildingListItem : ItemBase
{
	public BuildingLevel data;
	public bool IsAble;

	public BuildingListItem(BuildingLevel pData, bool pFlag)
	{
		data = pData;
		IsAble = pFlag;
	}
}
