/*
 * Singleton index of MasterInfo rows keyed by Id. Load walks each record of a "[Table]" section,
 * has the factory build a listener, fills it through OnEvent and hands it to the target's
 * Subscribe, which keeps only MasterInfo items.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class MasterTable : Singleton<MasterTable>, IClearable
{
	private Dictionary<int, MasterInfo> table = new Dictionary<int, MasterInfo>();

	private MasterTable()
	{
	}

	public static bool Load(TableReader reader, IClearable target, AssetLoader.TableFactory factory)
	{
		if (reader.HasSection("[Table]"))
		{
			foreach (TableReader.IRecordReader record in reader)
			{
				IBattleEventListener item = factory();
				item.OnEvent(record);
				target.Subscribe(item);
			}
		}
		return true;
	}

	public void Clear()
	{
		table.Clear();
	}

	public void Subscribe(IBattleEventListener item)
	{
		if (item is MasterInfo)
		{
			Add(((MasterInfo)item).Id, (MasterInfo)item);
		}
	}

	public void Add(int index, MasterInfo info)
	{
		// A repeated Id is reported as a TableIndex error and the first row is kept, so loading
		// goes on.
		if (table.ContainsKey(index))
		{
			string message = string.Format("{0} 테이블에 같은 인덱스 {1}가 존재 합니다", GetType().Name, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
		}
		else
		{
			table.Add(index, info);
		}
	}

	public MasterInfo Find(int index)
	{
		try
		{
			// A missing key throws here; the catch reports it and returns null, so callers must
			// check for null.
			return table[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	public Dictionary<int, MasterInfo> GetAll()
	{
		return table;
	}
}
