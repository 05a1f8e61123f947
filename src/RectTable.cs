/*
 * Singleton index of RectRow entries keyed by Id, filled by Load from the "[Table]" section via
 * factory, OnEvent and Subscribe; Load returns true even when the section is absent.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class RectTable : Singleton<RectTable>, IClearable
{
	private Dictionary<int, RectRow> table = new Dictionary<int, RectRow>();

	private RectTable()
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
		if (item is RectRow)
		{
			Add(((RectRow)item).Id, (RectRow)item);
		}
	}

	public void Add(int index, RectRow info)
	{
		// A repeated Id makes Dictionary.Add throw rather than report.
		table.Add(index, info);
	}

	public RectRow Find(int index)
	{
		try
		{
			// Unknown ids are reported as TableIndex errors and yield null.
			return table[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	public Dictionary<int, RectRow> GetAll()
	{
		return table;
	}
}
