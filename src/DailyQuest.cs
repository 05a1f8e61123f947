/*
 * Builds a daily quest reward from a JSON node. It reads the slot, the reward flag and a nested
 * gain object into one RewardInfo2.
 */
using UnityEngine;

public class DailyQuest
{
	public RewardInfo2	Reward;

	public RewardInfo2 Data => Reward;
	public RewardInfo2 data => Reward;

	public DailyQuest(Json.JSONNode pJsonNode)
	{
		// Must run first, because the assignments below write into Reward, which stays null until
		// Init creates it.
		Init();

		Reward.slot			= pJsonNode["slot"].AsInt;
		Reward.rewarded		= pJsonNode["reward"].AsBool;

		Json.JSONNode			gain_node				= pJsonNode["gain"];
		Reward.rewardItem.ItemKind				= (RewardType)gain_node["type"].AsInt;
		Reward.rewardItem.Id					= gain_node["idx"].AsInt;
		Reward.rewardItem.SecondaryId				= gain_node["value"].AsInt;
	}

	private void Init()
	{
		Reward = new RewardInfo2();
	}
}
