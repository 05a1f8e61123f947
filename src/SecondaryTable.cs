/*
 * Loads PrimaryRow records into a singleton lookup keyed by Id. LoadFromReader reads the "[Table]"
 * section through the factory and OnEvent, then passes each row to Subscribe, which skips objects
 * of other types.
 */
using System.Collections.Generic;
public class SecondaryTable : Singleton<SecondaryTable>, IClearable
{
	private System.Collections.Generic.Dictionary<int, PrimaryRow> records = new System.Collections.Generic.Dictionary<int, PrimaryRow>();

	private SecondaryTable()
	{
	}

	/// <summary>
	/// Reports success even when no "[Table]" section exists.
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
		if (listener is PrimaryRow row)
		{
			Add(row.Id, row);
		}
	}

	/// <summary>
	/// A repeated Id throws from Dictionary.Add, so call Clear before loading the same data again.
	/// </summary>
	public void Add(int id, PrimaryRow row)
	{
		records.Add(id, row);
	}

	/// <summary>
	/// When the index is absent, the error is logged as TableIndex with the table name and index,
	/// and null comes back.
	/// </summary>
	public PrimaryRow Get(int index)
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

	public Dictionary<int, PrimaryRow> GetAll()
	{
		return records;
	}
}
