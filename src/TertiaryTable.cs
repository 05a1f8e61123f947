/*
 * Holds StatRecord rows in one singleton dictionary keyed by Id. LoadFromReader walks the
 * "[Table]" section, fills each factory-made object with OnEvent and passes it to Subscribe, which
 * adds only StatRecord instances.
 */
using System;
using System.Collections.Generic;
public class TertiaryTable : Singleton<TertiaryTable>, IClearable
{
	private Dictionary<int, StatRecord> records = new System.Collections.Generic.Dictionary<int, StatRecord>();

	private TertiaryTable()
	{
	}

	/// <summary>
	/// Returns true whether or not the section was found, so an empty table is not reported here.
	/// </summary>
	public static bool LoadFromReader(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader current in reader)
			{
				IBattleEventListener record = factory();
				record.OnEvent(current);
				table.Subscribe(record);
			}
		}
		return true;
	}

	public void Clear()
	{
		records.Clear();
	}

	public void Subscribe(IBattleEventListener listener)
	{
		if (listener is StatRecord statRecord)
		{
			Add(statRecord.Id, statRecord);
		}
	}

	/// <summary>
	/// Dictionary.Add rejects an Id already present, so a second load needs Clear beforehand.
	/// </summary>
	public void Add(int id, StatRecord statRecord)
	{
		records.Add(id, statRecord);
	}

	/// <summary>
	/// A lookup miss is sent to ErrorProcessManager as TableIndex, and the method returns null.
	/// </summary>
	public StatRecord Get(int index)
	{
		try
		{
			return records[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	public Dictionary<int, StatRecord> GetAll()
	{
		return records;
	}
}
