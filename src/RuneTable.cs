/*
 * Keeps RuneData2 rows twice: by Id in records and by RuneGroup in groups, where each group list
 * stays sorted by ascending Price. Lookups by Id, by group, or by group and a Price value report
 * misses through ErrorProcessManager and return null. Clear empties both maps together.
 */
using System;
using System.Collections.Generic;

public class RuneTable : Singleton<RuneTable>, IClearable
{
	private Dictionary<Int32, RuneData2> records = new Dictionary<Int32, RuneData2>();
	private Dictionary<int, List<RuneData2>> groups = new Dictionary<int, List<RuneData2>>();
	/// <summary>
	/// Sorts ascending by Price; for example, prices 3, 1, 2 become 1, 2, 3.
	/// </summary>
	private static readonly Comparison<RuneData2> PriceComparison = delegate(RuneData2 x, RuneData2 y)
	{
		return x.Price.CompareTo(y.Price);
	};

	private RuneTable()
	{
	}

	public static bool LoadTable(TableReader tableReader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (tableReader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader row in tableReader)
			{
				IBattleEventListener c = factory();
				c.OnEvent(row);
				table.Subscribe(c);
			}
		}

		return true;
	}

	public void Clear()
	{
		records.Clear();
		groups.Clear();
	}

	public void Subscribe(IBattleEventListener listener)
	{
		RuneData2 rune = listener as RuneData2;
		if (rune != null)
		{
			AddRecord(rune.Id, rune);
		}
	}
	
	public void AddRecord(Int32 index, RuneData2 DT_Rune)
	{
		// Adding to records first means a duplicate Id throws before the group list is touched.
		records.Add(index, DT_Rune);

		List<RuneData2> list;
		if (groups.TryGetValue(DT_Rune.RuneGroup, out list) == false)
		{
			list = new List<RuneData2>();
			groups.Add(DT_Rune.RuneGroup, list);
		}

		list.Add(DT_Rune);
		// The whole list is re-sorted after every insert, so a group of n rows is sorted n times
		// during loading.
		list.Sort(PriceComparison);
	}

	public RuneData2 Get(Int32 index) => GetRecord(index);
	public RuneData2 GetRecord(Int32 index)
	{
		try
		{
			return records[index];
		}
		catch
		{
			String msg = String.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
		}

		return null;
	}

	public List<RuneData2> GetGroup(Int32 index)
	{
		List<RuneData2> ls;
		if (groups.TryGetValue(index, out ls) == false)
		{
			String msg = String.Format("{0} 테이블에 없는 그룹 {1}입니다", GetType().Name, index);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
		}

		// On a miss TryGetValue leaves ls null, so callers get null after the report.
		return ls;
	}

	public RuneData2 GetByGroupAndStep(Int32 groupId, Int32 step)
	{
		var pRuneGroup = groupId;
		var pRuneEnchantStep = step;
		List<RuneData2> ls;
		if (groups.TryGetValue(pRuneGroup, out ls))
		{
			// The step is compared with Price. Example: group 5 holds prices 1, 2, 3; step 2
			// returns the row with Price 2, while step 4 finds nothing and falls through to the
			// report.
			RuneData2 value = ls.Find(x => x.RuneGroup == pRuneGroup && x.Price == pRuneEnchantStep);
            if (value != null) return value;
		}

		String msg = String.Format("{0} 테이블에 없는 그룹 {1}, 스텝 {2}입니다", GetType().Name, pRuneGroup, pRuneEnchantStep);
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
		
		return null;
	}
	
	public Dictionary<int, RuneData2> GetAll()
	{
		return records;
	}
}
