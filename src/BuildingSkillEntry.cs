/// <summary>
/// Grid row: one building level and whether the building has reached it.
/// </summary>
public class BuildingSkillEntry : ItemBase
{
	public BuildingLevel data;
	public bool IsUnlockBuilding;

	public BuildingSkillEntry(BuildingLevel pData, bool pFlag)
	{
		data = pData;
		IsUnlockBuilding = pFlag;
	}
}
