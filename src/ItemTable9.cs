/*
 * Holds UnitRecord2 records keyed by Id, one per key. ParseTable scans the [Table] section and
 * builds one record per row with the factory. Each record reads its own columns in OnEvent, then
 * goes to target.Subscribe, which keeps only UnitRecord2 instances.
 */
using System;
using System.Collections.Generic;

public class ItemTable9 : Singleton<ItemTable9>, IClearable
{
	private Dictionary<int, UnitRecord2> entries = new Dictionary<int, UnitRecord2>();
	private ItemTable9()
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
		UnitRecord2 unitRecord = listener as UnitRecord2;
		if (unitRecord != null)
		{
			Add(unitRecord.Id, unitRecord);
		}
	}
	/// <summary>
	/// Dictionary.Add throws ArgumentException on a repeated Id, and this propagates out of
	/// Subscribe and ParseTable.
	/// </summary>
	public void Add(int key, UnitRecord2 value)
	{
		entries.Add(key, value);
	}
	/// <summary>
	/// Any lookup failure is reported to ErrorProcessManager under TableIndex, with the type name
	/// and index, and yields null.
	/// </summary>
	public UnitRecord2 Get(int index)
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
	/// Returns the live dictionary, so caller edits change the table.
	/// </summary>
	public Dictionary<int, UnitRecord2> AllEntries()
	{
		return entries;
	}
}
