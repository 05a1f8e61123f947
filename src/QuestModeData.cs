/*
 * Reads one quest table row: Id, Title and RowCount, then three slot groups of name, category text
 * and quantity.
 */
using System;
using System.Collections.Generic;

public class QuestModeData : IBattleEventListener
{
	public int Id;

	public string Title;

	public int RowCount;

	public string Label;

	public CardRarity Category;

	public int Level;

	public string Tag;

	public CardRarity Group;

	public int Order;

	public string Note;

	public CardRarity Tier;

	public int Flags;

	public List<QuestSlotData> Items;

	public void OnEvent(TableReader.IRecordReader reader)
	{
		// Items is rebuilt on every read, so a row never carries slots over from an earlier read.
		this.Items = new List<QuestSlotData>();
		string text = string.Empty;
		int index = 0;
		reader.Read(index++, out this.Id);
		reader.Read(index++, out this.Title);
		reader.Read(index++, out this.RowCount);
		// All three slots are read to keep the column index aligned, but only the first RowCount
		// enter Items; RowCount 2 keeps two.
		for (int i = 0; i < 3; i++)
		{
			QuestSlotData slot = new QuestSlotData();
			reader.Read(index++, out slot.Name);
			reader.Read(index++, out text);
			slot.Category = UiHelper.ParseEnumOrDefault<CardRarity>(text);
			reader.Read(index++, out slot.Quantity);
			if (i < this.RowCount)
			{
				this.Items.Add(slot);
			}
		}
	}

}
