/*
 * Reads Id and Level, then Level groups of three columns, each becoming one ItemMatcher of kind,
 * Id and SecondaryId.
 */
using System.Collections.Generic;

public class SlotRow : IBattleEventListener
{
	public int Id;

	public int Level;

	public List<ItemMatcher> Slots;

	public void OnEvent(TableReader.IRecordReader record)
	{
		Slots = new List<ItemMatcher>();
		string empty = string.Empty;
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out Level);
		// Level 2 reads columns 2 to 7; Level 0 or less leaves Slots empty.
		for (int i = 0; i < Level; i++)
		{
			ItemMatcher matcher = new ItemMatcher();
			record.Read(index++, out empty);
			matcher.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(empty);
			record.Read(index++, out matcher.Id);
			record.Read(index++, out matcher.SecondaryId);
			Slots.Add(matcher);
		}
	}
}
