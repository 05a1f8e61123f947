using System.Collections.Generic;

public class AttractionLevelTable : KeyedTable<AttractionLevelTable, AttractionLevelData>
{
	private AttractionLevelTable()
	{
	}

	protected override int KeyOf(AttractionLevelData row) => row.Id;

	/// <summary>
	/// One row per attraction level, so the count is the top level.
	/// </summary>
	public List<AttractionLevelData> GetLevelList()
	{
		return new List<AttractionLevelData>(records.Values);
	}
}
