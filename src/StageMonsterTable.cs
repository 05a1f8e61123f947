/*
 * Holds StageMonsterData records keyed by Id, one per key. ParseTable walks the [Table] section,
 * creating each record with the factory and filling it via OnEvent. It then hands the record to
 * target.Subscribe, which discards any non-StageMonsterData listener.
 */
using System;
using System.Collections.Generic;

public class StageMonsterTable : Singleton<StageMonsterTable>, IClearable
{
	private Dictionary<int, StageMonsterData> entries = new Dictionary<int, StageMonsterData>();
	private StageMonsterTable()
	{
	}
	public static bool ParseTable(TableReader tableReader, IClearable target, AssetLoader.TableFactory factory)
	{
		if (tableReader.FindSection("[Table]"))
		{
			foreach (TableReader.IRecordReader row in tableReader)
			{
				IBattleEventListener record = factory();
				record.OnEvent(row);
				target.Subscribe(record);
			}
		}
		return true;
	}
	public void Clear()
	{
		entries.Clear();
	}
	public void Subscribe(IBattleEventListener listener)
	{
		StageMonsterData stageMonsterData = listener as StageMonsterData;
		if (stageMonsterData != null)
		{
			Add(stageMonsterData.Id, stageMonsterData);
		}
	}
	/// <summary>
	/// A second row with the same Id makes Dictionary.Add throw ArgumentException, which propagates
	/// out of ParseTable.
	/// </summary>
	public void Add(int key, StageMonsterData value)
	{
		entries.Add(key, value);
	}
	/// <summary>
	/// Any exception from the lookup is reported to ErrorProcessManager with the table type name
	/// and index, and null is returned.
	/// </summary>
	public StageMonsterData Get(int index)
	{
		try
		{
			return entries[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
		}
		return null;
	}
	/// <summary>
	/// Returns the live dictionary, so callers share its contents.
	/// </summary>
	public Dictionary<int, StageMonsterData> AllEntries()
	{
		return entries;
	}
}
