/// <summary>
/// Keeps SystemMessageData rows in a singleton dictionary keyed by Id, filled by LoadFromReader
/// through the factory, OnEvent and Subscribe, which ignores other types. A repeated Id throws from
/// Dictionary.Add unless Clear ran first. GetData forwards to Get, which reports an unknown index
/// as a TableIndex error and returns null. GetAll exposes the live dictionary.
/// </summary>
public class SystemMessageTable : Singleton<SystemMessageTable>, IClearable
{
	private System.Collections.Generic.Dictionary<int, SystemMessageData> records = new System.Collections.Generic.Dictionary<int, SystemMessageData>();

	private SystemMessageTable()
	{
	}

	public static bool LoadFromReader(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader row in reader)
			{
				IBattleEventListener record = factory.Invoke();
				record.OnEvent(row);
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
		SystemMessageData data = listener as SystemMessageData;
		if (data != null)
		{
			Add(data.Id, data);
		}
	}

	public void Add(int id, SystemMessageData data)
	{
		records.Add(id, data);
	}

	public SystemMessageData GetData(int index) => Get(index);
	public SystemMessageData Get(int index)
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

	public System.Collections.Generic.Dictionary<int, SystemMessageData> GetAll()
	{
		return records;
	}
}
