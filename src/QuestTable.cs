/*
 * Holds quest rows keyed by Id. LoadTable reads each row of the [Table] section through the
 * factory, and Subscribe keeps only QuestData rows. FindEntry reports a missing key and returns
 * null. GetByGroup picks the rows whose Stage matches and sorts them by Id.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class QuestTable : Singleton<QuestTable>, IClearable
{
	private Dictionary<int, QuestData> entries = new Dictionary<int, QuestData>();

	private List<QuestData> groupEntries = new List<QuestData>();

	private QuestTable()
	{
	}

	/// <summary>
	/// Always returns true; a reader without a [Table] section leaves the table unchanged.
	/// </summary>
	public static bool LoadTable(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.MoveToSection("[Table]"))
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
		entries.Clear();
	}

	public void Subscribe(IBattleEventListener record)
	{
		QuestData data = record as QuestData;
		if (data != null)
		{
			Add(data.Id, data);
		}
	}

	public void Add(int index, QuestData data)
	{
		// Dictionary.Add throws on a duplicate Id, and the exception propagates out of LoadTable.
		entries.Add(index, data);
	}

	public QuestData FindEntry(int index)
	{
		try
		{
			return entries[index];
		}
		catch
		{
			string tableName = base.GetType().Name;
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", tableName, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
		}
		return null;
	}

	public List<QuestData> GetByGroup(int groupId)
	{
		// The same list instance is returned on every call and refilled here, so a caller holding
		// an earlier result sees it replaced.
		groupEntries.Clear();
		QuestData value = null;
		Dictionary<int, QuestData>.ValueCollection.Enumerator enumerator = entries.Values.GetEnumerator();
		while (enumerator.MoveNext())
		{
			value = enumerator.Current;
			if (value.Stage == groupId)
			{
				groupEntries.Add(value);
			}
		}
		groupEntries.Sort((QuestData x, QuestData y) => x.Id.CompareTo(y.Id));
		return groupEntries;
	}

	public Dictionary<int, QuestData> GetAll()
	{
		return entries;
	}
}
