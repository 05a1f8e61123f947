/*
 * Holds RuneGroupRow rows keyed by Id. LoadTable builds each [Table] row through the factory,
 * Subscribe drops rows of any other type, and FindEntry reports a missing key through the error
 * manager and returns null instead of throwing.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class ShopTable4 : Singleton<ShopTable4>, IClearable
{
	private Dictionary<int, RuneGroupRow> entries = new Dictionary<int, RuneGroupRow>();

	private ShopTable4()
	{
	}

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
		RuneGroupRow data = record as RuneGroupRow;
		if (data != null)
		{
			Add(data.Id, data);
		}
	}

	public void Add(int index, RuneGroupRow data)
	{
		// A duplicate Id throws from Dictionary.Add and stops the load at that row.
		entries.Add(index, data);
	}

	public RuneGroupRow FindEntry(int index)
	{
		try
		{
			// A missing key raises KeyNotFoundException, which the catch below turns into an error
			// report.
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

	public Dictionary<int, RuneGroupRow> GetAll()
	{
		return entries;
	}
}
