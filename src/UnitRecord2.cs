/*
 * Holds one unit row, which OnEvent reads in a fixed column order: thirteen scalar columns, five
 * reward-slot columns, a skill count, then three columns per skill.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;

public class UnitRecord2 : IBattleEventListener
{
	public int Id;

	public string Name;

	public int Level;

	public int Cost;

	public int Rarity;

	public int CompanionGroupIndex;

	public int Tier;

	public int Range;

	public int Speed;

	public bool IsHidden;

	public int Category;

	public string Icon;

	public int Priority;

	public RewardSlot2 RewardSlot;

	public int SkillCount;

	public List<ItemMatcher> Skills;

	public UnitRecord2()
	{
	}

	public void OnEvent(TableReader.IRecordReader reader)
	{
		// Fresh objects on each call, so reading another record into the same instance keeps no
		// earlier skills.
		RewardSlot = new RewardSlot2();
		Skills = new List<ItemMatcher>();
		string text = string.Empty;
		int num = 0;
		reader.Read(num++, out Id);
		reader.Read(num++, out Name);
		reader.Read(num++, out Level);
		reader.Read(num++, out Cost);
		reader.Read(num++, out Rarity);
		reader.Read(num++, out CompanionGroupIndex);
		reader.Read(num++, out Tier);
		reader.Read(num++, out Range);
		reader.Read(num++, out Speed);
		reader.Read(num++, out text);
		// bool.Parse accepts only True or False, ignoring case and surrounding spaces, and throws
		// FormatException on any other text.
		IsHidden = bool.Parse(text);
		reader.Read(num++, out Category);
		reader.Read(num++, out Icon);
		reader.Read(num++, out Priority);
		reader.Read(num++, out text);
		RewardSlot.Reward = UiHelper.ParseEnumOrDefault<QuestEventType>(text);
		reader.Read(num++, out text);
		RewardSlot.Config = UiHelper.ParseEnumOrDefault<SystemCheck>(text);
		reader.Read(num++, out RewardSlot.Count);
		reader.Read(num++, out RewardSlot.Limit);
		reader.Read(num++, out RewardSlot.Level);
		// SkillCount sits at column 18, so skills start at column 19; a SkillCount of 2 reads
		// columns 19 to 21 and then 22 to 24.
		reader.Read(num++, out SkillCount);
		for (int i = 0; i < SkillCount; i++)
		{
			ItemMatcher skill = new ItemMatcher();
			reader.Read(num++, out text);
			skill.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
			reader.Read(num++, out skill.Id);
			reader.Read(num++, out skill.SecondaryId);
			// Skills whose kind is RewardType.None still consume their three columns but are not
			// kept, so Skills.Count can be less than SkillCount.
			if (skill.ItemKind != RewardType.None)
			{
				Skills.Add(skill);
			}
		}
	}
}
