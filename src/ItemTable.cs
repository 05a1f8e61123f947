/// <summary>
/// Keeps SpeedUpEntry rows keyed by their Index. Import walks the records of the "[Table]" section
/// and has the factory build one row per record. Each row parses itself through OnEvent and is then
/// passed to the target's Subscribe, which ignores rows of any other type.
/// </summary>
public class ItemTable : Singleton<ItemTable>, IClearable
{
	private System.Collections.Generic.Dictionary<int, SpeedUpEntry> entries = new System.Collections.Generic.Dictionary<int, SpeedUpEntry>();

	private ItemTable()
	{
	}

	public static bool Import(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader item in reader)
			{
				IBattleEventListener row = factory();
				row.OnEvent(item);
				table.Subscribe(row);
			}
		}
		// Returns true even when the section is missing and nothing was read.
		return true;
	}

	public void Clear()
	{
		entries.Clear();
	}

	public void Subscribe(IBattleEventListener row)
	{
		SpeedUpEntry entry = row as SpeedUpEntry;
		if (entry != null)
		{
			Subscribe(entry.Index, entry);
		}
	}

	public void Subscribe(int index, SpeedUpEntry entry)
	{
		// Dictionary.Add throws on a repeated index rather than replacing the entry.
		entries.Add(index, entry);
	}

	public SpeedUpEntry Get(int index)
	{
		try
		{
			return entries[index];
		}
		catch
		{
			// A missing index lands here, so an error naming the type and index is reported and
			// callers get null.
			string text = $"{GetType().Name} 테이블에 없는 인덱스 {index}입니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, text, 2);
			return null;
		}
	}

	public System.Collections.Generic.Dictionary<int, SpeedUpEntry> GetAll()
	{
		return entries;
	}
}
