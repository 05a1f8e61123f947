/*
 * Turns one table record into a background entry: column 0 Id, column 1 Name, columns 2 and 3
 * tags, with empty tag cells skipped.
 */
using System.Collections.Generic;

public class BattleBackgroundData : IBattleEventListener
{
	public int Id;

	public string Name;

	public List<string> Tags;

	public void OnEvent(TableReader.IRecordReader record)
	{
		Tags = new List<string>();
		string empty = string.Empty;
		int index = 0;
		record.Read(index++, out Id);
		record.Read(index++, out Name);
		for (int i = 0; i < 2; i++)
		{
			record.Read(index++, out empty);
			if (!string.IsNullOrEmpty(empty))
			{
				Tags.Add(empty);
			}
		}
	}
}
