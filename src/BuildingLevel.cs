/*
 * Turns one table row into a building level record by reading its columns in a fixed order. Four
 * effect slots are always read, and only the first Limit of them are kept in Tiers. A variable run
 * of reward triples follows, sized by RewardCount. Many alias properties expose the same few
 * fields under other names.
 */
using System;
using System.Collections.Generic;
public class BuildingLevel : IBattleEventListener
{
	public int Id;

	public int Level;

	public int Rank;

	public int Flags;

	public TownFacility Category;

	public string Title;

	public string Description;

	public string Icon;

	public int Cost;

	public int Limit;

	public List<LevelEffect> Tiers;

	public int Weight;

	public int Duration;

	public int RewardCount;

	public List<ItemMatcher> Rewards;

	/// <summary>
	/// Each alias returns the same list or value as its backing field, so a list changed through
	/// one alias changes Tiers or Rewards for all of them.
	/// </summary>
	public List<LevelEffect> Effects => Tiers;
	public List<LevelEffect> effects => Tiers;
	public List<LevelEffect> DataGroup => Tiers;
	public List<LevelEffect> Stats => Tiers;
	public List<LevelEffect> conditions => Tiers;
	public List<LevelEffect> dataValue => Tiers;
	public List<LevelEffect> elements => Tiers;
	public List<LevelEffect> info => Tiers;
	public List<LevelEffect> Items => Tiers;
	public List<LevelEffect> roles => Tiers;
	public List<LevelEffect> soulData => Tiers;
	public List<ItemMatcher> Costs => Rewards;
	public int EffectCount => Limit;
	public int level => Level;
	public int need_building_level => Level;
	public int unit => Level;
	public int ClassId => Rank;
	public TownFacility UpgradeCondition => Category;
	public string SkinName => Title;

	/// <summary>
	/// Columns run in this order: Id 0, Level 1, Rank 2, Flags 3, category text 4, Title 5,
	/// Description 6, Icon 7, Cost 8 and Limit 9. Both lists are replaced on every call.
	/// </summary>
	public void OnEvent(TableReader.IRecordReader row)
	{
		Tiers = new List<LevelEffect>();
		Rewards = new List<ItemMatcher>();
		string text = string.Empty;
		int current = 0;
		row.Read(current++, out Id);
		row.Read(current++, out Level);
		row.Read(current++, out Rank);
		row.Read(current++, out Flags);
		row.Read(current++, out text);
		Category = UiHelper.ParseEnumOrDefault<TownFacility>(text);
		row.Read(current++, out Title);
		row.Read(current++, out Description);
		row.Read(current++, out Icon);
		row.Read(current++, out Cost);
		row.Read(current++, out Limit);
		// All four kind/value pairs (columns 10–17) are consumed whatever Limit is, so Weight
		// always sits at column 18. For example, Limit 2 keeps two effects, while Limit 4 or more
		// keeps all four.
		for (int i = 0; i < 4; i++)
		{
			LevelEffect effect = new LevelEffect();
			row.Read(current++, out text);
			effect.Kind = UiHelper.ParseEnumOrDefault<BuildingStat>(text);
			row.Read(current++, out effect.value);
			if (i < Limit)
			{
				Tiers.Add(effect);
			}
		}
		row.Read(current++, out Weight);
		row.Read(current++, out Duration);
		row.Read(current++, out RewardCount);
		// Reward triples start at column 21 and have no fixed count. With RewardCount 2, columns
		// 21–26 are read; with zero or less, none are.
		for (int j = 0; j < RewardCount; j++)
		{
			ItemMatcher reward = new ItemMatcher();
			row.Read(current++, out text);
			reward.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
			row.Read(current++, out reward.Id);
			row.Read(current++, out reward.SecondaryId);
			if (j < RewardCount)
			{
				Rewards.Add(reward);
			}
		}
	}
}
