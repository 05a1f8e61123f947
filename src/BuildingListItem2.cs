/*
 * Keeps a building level record together with a flag saying whether its upgrade is open.
 */
using UnityEngine;

public class BuildingListItem2 : ItemBase
{
	public BuildingLevel	data;
	public bool					upgradeOpen;

	public BuildingListItem2(BuildingLevel pPELRINEXBuildingData, bool pUpgradeOpen)
	{
		data					= pPELRINEXBuildingData;
		upgradeOpen		= pUpgradeOpen;
	}
}
