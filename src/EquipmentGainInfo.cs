/// <summary>
/// Grid row: one building level and whether the building has reached it.
/// </summary>
public class EquipmentGainInfo : ItemBase
{
	public BuildingLevel data;
	public bool IsAble;

	public EquipmentGainInfo(BuildingLevel pData, bool pFlag)
	{
		data = pData;
		IsAble = pFlag;
	}
}
