/*
 * Pairs a building level with its upgrade-open flag, which the IsOpen property returns unchanged.
 */
using UnityEngine;

public class UpgradeListItem : ItemBase
{
	public BuildingLevel	data;
	public bool					upgradeOpen;
	public bool IsOpen => upgradeOpen;

	public UpgradeListItem(BuildingLevel pPELRINEXBuildingData, bool pUpgradeOpen)
	{
		data					= pPELRINEXBuildingData;
		upgradeOpen		= pUpgradeOpen;
	}
}
