/*
 * Groups RecordReference records by Id, so one key can hold many records in arrival order.
 * ParseTable builds each [Table] row through the factory and OnEvent, then passes it to
 * target.Subscribe. Subscribe ignores other listener types.
 */
using System;
using System.Collections.Generic;

public class SkillTable6 : Singleton<SkillTable6>, IClearable
{
	private Dictionary<int, RecordList> entries = new Dictionary<int, RecordList>();
	private SkillTable6()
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
		RecordReference recordReference = listener as RecordReference;
		if (recordReference != null)
		{
			Add(recordReference.Id, recordReference);
		}
	}
	/// <summary>
	/// A repeated key appends rather than throws. Rows with Id 5, 5, 7 give entries[5] two records
	/// in row order and entries[7] one.
	/// </summary>
	public void Add(int key, RecordReference record)
	{
		RecordList value = null;
		if (entries.TryGetValue(key, out value))
		{
			value.Add(record);
		}
		else
		{
			value = new RecordList();
			value.Add(record);
			entries.Add(key, value);
		}
	}
	/// <summary>
	/// A missing key is reported to ErrorProcessManager under TableIndex and returns null.
	/// </summary>
	public RecordList Get(int index)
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
	/// Returns the live dictionary, not a copy.
	/// </summary>
	public Dictionary<int, RecordList> AllEntries()
	{
		return entries;
	}
}
