/*
 * Keeps quest group rows in a singleton dictionary keyed by Id; Load builds each row through the
 * factory and passes it to the given table's Subscribe.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class QuestGroupTable : Singleton<QuestGroupTable>, IClearable
{
	private Dictionary<int, QuestGroupData> records = new Dictionary<int, QuestGroupData>();

	private QuestGroupTable()
	{
	}

	/// <summary>
	/// Returns true even when the "[Table]" section is absent, in which case nothing is added.
	/// </summary>
	public static bool Load(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.FindSection("[Table]"))
		{
			foreach (TableReader.IRecordReader item in reader)
			{
				IBattleEventListener record = factory();
				record.OnEvent(item);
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
		// Listeners of any other type are ignored.
		QuestGroupData data = listener as QuestGroupData;
		if (data != null)
		{
			Add(data.Id, data);
		}
	}

	public void Add(int id, QuestGroupData data)
	{
		// A duplicate Id makes Dictionary.Add throw.
		records.Add(id, data);
	}

	/// <summary>
	/// A missing id is reported as a table index error and null is returned, so callers must check
	/// for null.
	/// </summary>
	public QuestGroupData Get(int id)
	{
		try
		{
			return records[id];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
		}
		return null;
	}

	public Dictionary<int, QuestGroupData> GetAll()
	{
		return records;
	}
}
