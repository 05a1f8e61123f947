/// <summary>
/// Keeps effect rows keyed by Id in one shared instance. ReadRows walks the records after the
/// [Table] marker, builds each row with the factory, fills it through OnEvent and passes it to
/// Subscribe, which adds only EffectSpec rows. Lookups go by Id through Get or by field match
/// through Find, and a miss reports a TableIndex error and returns null.
/// </summary>
public class EffectTable : Singleton<EffectTable>, IClearable
{
	private System.Collections.Generic.Dictionary<int, EffectSpec> entries = new System.Collections.Generic.Dictionary<int, EffectSpec>();

	private EffectTable()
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
		if (listener is EffectSpec spec)
		{
			Add(spec.Id, spec);
		}
	}

	public void Add(int id, EffectSpec spec)
	{
		// A repeated Id is reported and dropped, so the first row loaded with that Id stays.
		if (entries.ContainsKey(id))
		{
			string message = string.Format("{0} 테이블에 같은 인덱스 {1}가 존재 합니다", GetType().Name, id);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return;
		}
		entries.Add(id, spec);
	}

	public EffectSpec Get(int id)
	{
		try
		{
			// A missing id makes the indexer throw, and the catch turns that into a report and a
			// null result.
			return entries[id];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	public EffectSpec Find(int groupIndex, ContentCategory mode, int casterSlot, int targetSlot, int turns)
	{
		EffectSpec spec = null;
		// Scans every entry and returns the first match in dictionary enumeration order. Ratio and
		// Label take no part in the match.
		foreach (EffectSpec value in entries.Values)
		{
			spec = value;
			if (spec.GroupIndex == groupIndex && spec.Mode == mode && spec.CasterSlot == casterSlot && spec.TargetSlot == targetSlot && spec.Turns == turns)
			{
				return spec;
			}
		}
		string message = string.Format("{0} 테이블에 없는 그룹 인덱스 {1}, Mode : {2}, CasterSlot {3}, TargetSlot {4} 를 찾을 수 없습니다", GetType().Name, groupIndex, mode, casterSlot, targetSlot);
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
		return null;
	}

	public System.Collections.Generic.Dictionary<int, EffectSpec> GetAll()
	{
		return entries;
	}
}
