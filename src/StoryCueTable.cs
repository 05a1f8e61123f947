/*
 * Singleton table of StoryCue records keyed by their Index. LoadTable walks the rows of the
 * "[Table]" section, creates each record with the factory, fills it from its row and hands it to
 * the table's Subscribe, which keeps only StoryCue records. Lookups go by key, by mode and scale,
 * or by group.
 */
using PELRINEX.Libs;
using System;
using System.Collections.Generic;

public class StoryCueTable : Singleton<StoryCueTable>, IClearable
{
	private Dictionary<int, StoryCue> entries = new Dictionary<int, StoryCue>();

	/// <summary>
	/// A reused buffer that GetEntriesByGroup returns; each call clears and refills it, so earlier
	/// results change.
	/// </summary>
	private List<StoryCue> groupEntries = new List<StoryCue>();

	private StoryCueTable()
	{
	}

	public void Clear()
	{
		// Only the keyed entries are cleared here; the group buffer is refilled on its next query.
		entries.Clear();
	}

	public void Subscribe(IBattleEventListener record)
	{
		StoryCue storyCue = record as StoryCue;
		if (storyCue != null)
		{
			AddEntry(storyCue.Index, storyCue);
		}
	}

	public static bool LoadTable(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		// A missing section still returns true, the same result as a full read.
		if (!reader.MoveToSection("[Table]"))
		{
			return true;
		}
		foreach (TableReader.IRecordReader row in reader)
		{
			IBattleEventListener record = factory();
			record.OnEvent(row);
			table.Subscribe(record);
		}
		return true;
	}

	public void AddEntry(int id, StoryCue entry)
	{
		// Dictionary.Add throws on a repeated Index, so each cue needs a unique key.
		entries.Add(id, entry);
	}

	public StoryCue GetEntry(int index)
	{
		try
		{
			return entries[index];
		}
		catch
		{
			string text = $"{GetType().Name} 테이블에 없는 인덱스 {index}입니다";
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, text, 2);
		}
		return null;
	}

	public StoryCue FindEntry(GameMode mode, int scale)
	{
		// Returns the first match in dictionary enumeration order, or null when no cue matches.
		foreach (StoryCue value in entries.Values)
		{
			if (value.Anchor == mode && value.Scale == scale)
			{
				return value;
			}
		}
		return null;
	}

	public List<StoryCue> GetEntriesByGroup(int group)
	{
		groupEntries.Clear();
		foreach (StoryCue value in entries.Values)
		{
			if (value.Rows == group)
			{
				groupEntries.Add(value);
			}
		}
		// Sorted ascending by Index, so cues with Index 7, 2 and 5 come back as 2, 5, 7.
		groupEntries.Sort((StoryCue x, StoryCue y) => x.Index.CompareTo(y.Index));
		return groupEntries;
	}

	public Dictionary<int, StoryCue> GetEntries()
	{
		return entries;
	}
}
