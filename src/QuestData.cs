/*
 * Fills one quest row from a record reader in fixed column order: numbers and a description, flags
 * parsed from text, a prerequisite list, a target screen, a five-part reward slot, and up to two
 * reward items.
 */
using System;
using System.Collections.Generic;

public class QuestData : IBattleEventListener
{
	public int Id;
	public int QuestIndex => Id;

	public string Group;

	public int Stage;

	public int Tier;

	public int Duration;

	public string Description;

	public string IconName => Description;

	public bool Repeatable;

	public List<int> Prerequisites;

	public bool Enabled;

	public UiScreen TargetScreen;

	public int Order;

	public RewardSlot2 Slot;

	public int RewardCount;

	public List<ItemMatcher> Rewards;

	public void OnEvent(TableReader.IRecordReader reader)
	{
		this.Prerequisites = new List<int>();
		this.Slot = new RewardSlot2();
		this.Rewards = new List<ItemMatcher>();

		string text = string.Empty;
		int index = 0;
		reader.Read(index++, out this.Id);
		reader.Read(index++, out this.Group);
		reader.Read(index++, out this.Stage);
		reader.Read(index++, out this.Tier);
		reader.Read(index++, out this.Duration);
		reader.Read(index++, out this.Description);
		reader.Read(index++, out text);
		// bool.Parse accepts only "True" or "False" in any letter case, ignoring surrounding white
		// space, and throws FormatException on other text such as "1" or an empty cell.
		this.Repeatable = bool.Parse(text);
		reader.Read(index++, out text);
		this.Prerequisites = UiHelper.ParseIntList(text);
		reader.Read(index++, out text);
		this.Enabled = bool.Parse(text);
		reader.Read(index++, out text);
		this.TargetScreen = UiHelper.ParseEnumOrDefault<UiScreen>(text);
		reader.Read(index++, out this.Order);
		reader.Read(index++, out text);
		this.Slot.Reward = UiHelper.ParseEnumOrDefault<QuestEventType>(text);
		reader.Read(index++, out text);
		this.Slot.Config = UiHelper.ParseEnumOrDefault<SystemCheck>(text);
		reader.Read(index++, out this.Slot.Count);
		reader.Read(index++, out this.Slot.Limit);
		reader.Read(index++, out this.Slot.Level);
		reader.Read(index++, out this.RewardCount);
		// Both reward slots (columns 17 to 22) are always read; only the first RewardCount are
		// kept, with no check on kind, so a count of 1 keeps slot 0 and any count of 2 or more
		// keeps both.
		for (int i = 0; i < 2; i++)
		{
			ItemMatcher item = new ItemMatcher();
			reader.Read(index++, out text);
			item.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(text);
			reader.Read(index++, out item.Id);
			reader.Read(index++, out item.SecondaryId);
			if (i < this.RewardCount)
			{
				this.Rewards.Add(item);
			}
		}
	}
}
