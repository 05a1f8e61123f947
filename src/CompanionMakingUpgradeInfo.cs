/*
 * Holds a building level and its upgrade-open flag, which IsAble exposes read-only without a
 * separate value.
 */
using UnityEngine;

public class CompanionMakingUpgradeInfo : ItemBase
{
	public BuildingLevel	data;
	public bool					upgradeOpen;
	public bool IsAble => upgradeOpen;

	public CompanionMakingUpgradeInfo(BuildingLevel pPELRINEXBuildingData, bool pUpgradeOpen)
	{
		data					= pPELRINEXBuildingData;
		upgradeOpen		= pUpgradeOpen;
	}
}
