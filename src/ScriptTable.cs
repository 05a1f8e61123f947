/*
 * Stores IntListRecord rows by id in a single shared dictionary; LoadFromTable walks the "[Table]"
 * section, has the factory make a listener per row, feeds it the row and subscribes it, and
 * Subscribe drops anything that is not an IntListRecord.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class ScriptTable : Singleton<ScriptTable>, IClearable
{
	private Dictionary<int, IntListRecord> entries = new Dictionary<int, IntListRecord>();

	private ScriptTable()
	{
	}

	public static bool LoadFromTable(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.FindSection("[Table]"))
		{
			foreach (TableReader.IRecordReader item in reader)
			{
				IBattleEventListener listener = factory();
				listener.OnEvent(item);
				table.Subscribe(listener);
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
		IntListRecord record = listener as IntListRecord;
		if (record != null)
		{
			AddItem(record.Id, record);
		}
	}

	public void AddItem(int id, IntListRecord record)
	{
		entries.Add(id, record);
	}

	public IntListRecord GetEntry(int index)
	{
		try
		{
			return entries[index];
		}
		catch
		{
			// A missing id is reported under the TableIndex category, and the caller gets null
			// instead of an exception.
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	public Dictionary<int, IntListRecord> GetEntries()
	{
		return entries;
	}
}
