/*
 * Keeps error records keyed by id in one shared dictionary, filled by LoadFromTable: each row of
 * the "[Table]" section becomes a factory-built listener that reads the row and is then passed to
 * the target table's Subscribe, which keeps only ErrorRecord instances.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class RecordTable : Singleton<RecordTable>, IClearable
{
	private Dictionary<int, ErrorRecord> entries = new Dictionary<int, ErrorRecord>();

	private RecordTable()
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
		// Returns true even when the section is absent, leaving the table unchanged.
		return true;
	}

	public void Clear()
	{
		entries.Clear();
	}

	public void Subscribe(IBattleEventListener listener)
	{
		ErrorRecord record = listener as ErrorRecord;
		if (record != null)
		{
			AddItem(record.Id, record);
		}
	}

	public void AddItem(int id, ErrorRecord record)
	{
		// Throws on a repeated id.
		entries.Add(id, record);
	}

	public ErrorRecord GetEntry(int index)
	{
		try
		{
			return entries[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	public Dictionary<int, ErrorRecord> GetEntries()
	{
		return entries;
	}
}
