/*
 * Parses a rune slot row of 15 columns: Id, Group and Tier, then three blocks, each made of a
 * RewardType reference with its value, step and bonus.
 */
using System;

public class RuneSlotRow : IBattleEventListener
{
	public int Id;
	public int Group;
	public int Tier;
	public RewardType PrimaryRef;
	public int PrimaryValue;
	public int PrimaryStep;
	public int PrimaryBonus;
	public RewardType SecondaryRef;
	public int SecondaryValue;
	public int SecondaryStep;
	public int SecondaryBonus;
	public RewardType TertiaryRef;
	public int TertiaryValue;
	public int TertiaryStep;
	public int TertiaryBonus;

	public RuneSlotRow()
	{
	}

	public void OnEvent(TableReader.IRecordReader reader)
	{
		// tempString is reused for all three enum columns; its value only matters between each
		// Read and the parse that follows it.
		String tempString = string.Empty;

		int tempArrayIndex = 0;
		// Indexes 0 to 2 are Id, Group and Tier; the primary block takes 3 to 6, the secondary 7
		// to 10, and the tertiary 11 to 14, each starting with an enum name parsed from text.
		// Inserting a column shifts every later read.
		reader.Read(tempArrayIndex++, out Id);
		reader.Read(tempArrayIndex++, out Group);
		reader.Read(tempArrayIndex++, out Tier);
		reader.Read(tempArrayIndex++, out tempString);
		PrimaryRef = UiHelper.ParseEnumOrDefault<RewardType>(tempString);
		reader.Read(tempArrayIndex++, out PrimaryValue);
		reader.Read(tempArrayIndex++, out PrimaryStep);
		reader.Read(tempArrayIndex++, out PrimaryBonus);
		reader.Read(tempArrayIndex++, out tempString);
		SecondaryRef = UiHelper.ParseEnumOrDefault<RewardType>(tempString);
		reader.Read(tempArrayIndex++, out SecondaryValue);
		reader.Read(tempArrayIndex++, out SecondaryStep);
		reader.Read(tempArrayIndex++, out SecondaryBonus);
		reader.Read(tempArrayIndex++, out tempString);
		TertiaryRef = UiHelper.ParseEnumOrDefault<RewardType>(tempString);
		reader.Read(tempArrayIndex++, out TertiaryValue);
		reader.Read(tempArrayIndex++, out TertiaryStep);
		reader.Read(tempArrayIndex++, out TertiaryBonus);
	}
}
