/// <summary>
/// Keeps rotation rows keyed by Id in one shared instance. ReadRows builds, fills and subscribes
/// one row for each record after the [Table] marker, and Subscribe ignores listeners that are not
/// RotationEntry.
/// </summary>
public class RotationRepository : Singleton<RotationRepository>, IClearable
{
	private System.Collections.Generic.Dictionary<int, RotationEntry> entries = new System.Collections.Generic.Dictionary<int, RotationEntry>();

	private RotationRepository()
	{
	}

	public static bool ReadRows(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.ReadTableBegin("[Table]"))
		{
			foreach (TableReader.IRecordReader record in reader)
			{
				IBattleEventListener row = factory();
				row.OnEvent(record);
				table.Subscribe(row);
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
		if (listener is RotationEntry entry)
		{
			Add(entry.Id, entry);
		}
	}

	public void Add(int id, RotationEntry entry)
	{
		// Unlike EffectTable, there is no duplicate check here: a repeated Id makes Dictionary.Add
		// throw ArgumentException, and ReadRows does not catch it.
		entries.Add(id, entry);
	}

	/// <summary>
	/// Returns the same result as Get.
	/// </summary>
	public RotationEntry GetData(int id) => Get(id);
	public RotationEntry Get(int id)
	{
		try
		{
			return entries[id];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	/// <summary>
	/// Returns the live dictionary, so changes made by the caller change the table itself.
	/// </summary>
	public System.Collections.Generic.Dictionary<int, RotationEntry> GetAll()
	{
		return entries;
	}
}
