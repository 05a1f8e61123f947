/// <summary>
/// Keeps RuneCategory rows keyed by Id in one shared instance. ReadRows turns each record after the
/// [Table] marker into a row through the factory and OnEvent, and Subscribe stores only
/// RuneCategory rows.
/// </summary>
public class RuneGroupTable : Singleton<RuneGroupTable>, IClearable
{
	private System.Collections.Generic.Dictionary<int, RuneCategory> entries = new System.Collections.Generic.Dictionary<int, RuneCategory>();

	private RuneGroupTable()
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
		// Returns true even when ReadTableBegin returns false and no rows are read.
		return true;
	}

	public void Clear()
	{
		entries.Clear();
	}

	public void Subscribe(IBattleEventListener listener)
	{
		if (listener is RuneCategory category)
		{
			Add(category.Id, category);
		}
	}

	public void Add(int id, RuneCategory category)
	{
		// A repeated Id makes Dictionary.Add throw ArgumentException rather than being reported.
		entries.Add(id, category);
	}

	public RuneCategory Get(int id)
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

	public System.Collections.Generic.Dictionary<int, RuneCategory> GetAll()
	{
		return entries;
	}
}
