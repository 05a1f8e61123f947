/*
 * Wraps an insertion-ordered list of LevelRange entries.
 */
using System.Collections.Generic;

public class RecordList2
{
	public List<LevelRange> Items = new List<LevelRange>();
	public void Add(LevelRange item)
	{
		Items.Add(item);
	}
	/// <summary>
	/// An index at or above Count returns null; a negative index passes the check and the list
	/// indexer throws.
	/// </summary>
	public LevelRange Get(int index)
	{
		if (Items.Count > index)
		{
			return Items[index];
		}
		return null;
	}
	public int Count()
	{
		return Items.Count;
	}
	public void Clear()
	{
		Items.Clear();
	}
}
