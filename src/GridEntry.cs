/*
 * Pairs a building level with its upgrade-open flag, which IsUnlockBuilding returns unchanged
 * under another name.
 */
using UnityEngine;

public class GridEntry : ItemBase
{
	public BuildingLevel	data;
	public bool					upgradeOpen;
	public bool IsUnlockBuilding => upgradeOpen;

	public GridEntry(BuildingLevel pPELRINEXBuildingData, bool pUpgradeOpen)
	{
		data					= pPELRINEXBuildingData;
		upgradeOpen		= pUpgradeOpen;
	}
}
