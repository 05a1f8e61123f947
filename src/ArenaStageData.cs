/*
 * Fills one arena stage record from a table row, reading columns strictly in order through a
 * running index that each read advances.
 */
using System.Collections.Generic;

public class ArenaStageData : IBattleEventListener
{
	public int Id;

	public int Rank;

	public int Category;

	public int Height;

	public int RowCount;

	public List<ItemMatcher> Cells;

	public int Flags;

	public int Offset;

	public int Duration;

	public int Speed;

	public int Depth;

	public int Slots;

	public int Score;

	public int Weight;

	public int Cost;

	public int Range;

	public int Radius;

	public int Delay;

	public CountPair Extra = new CountPair();

	public void OnEvent(TableReader.IRecordReader reader)
	{
		// Recreated on every call, so reading again does not append to earlier cells.
		Cells = new List<ItemMatcher>();
		int num = 0;
		reader.Read(num++, out Id);
		reader.Read(num++, out Rank);
		reader.Read(num++, out Category);
		reader.Read(num++, out Height);
		reader.Read(num++, out RowCount);
		// The loop always runs once and always reads three columns, so later columns keep their
		// positions; the cell is kept only when RowCount is above zero, e.g. RowCount 0 reads the
		// columns but leaves Cells empty.
		for (int i = 0; i < 1; i++)
		{
			ItemMatcher item = new ItemMatcher();
			string kindText = string.Empty;
			reader.Read(num++, out kindText);
			item.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(kindText);
			reader.Read(num++, out item.Id);
			reader.Read(num++, out item.SecondaryId);
			if (i < RowCount)
			{
				Cells.Add(item);
			}
		}
		reader.Read(num++, out Flags);
		reader.Read(num++, out Offset);
		reader.Read(num++, out Duration);
		reader.Read(num++, out Speed);
		reader.Read(num++, out Depth);
		// Extra takes two adjacent columns, Current then Total.
		reader.Read(num++, out Extra.Current);
		reader.Read(num++, out Extra.Total);
		reader.Read(num++, out Slots);
		reader.Read(num++, out Score);
		reader.Read(num++, out Weight);
		reader.Read(num++, out Cost);
		reader.Read(num++, out Range);
		reader.Read(num++, out Radius);
		reader.Read(num++, out Delay);
	}
}
