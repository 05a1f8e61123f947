/*
 * Singleton table of RecipeCostSet rows keyed by Id, loaded row by row from the "[Table]" section
 * and queried by index. Rows of other types passed to Subscribe are ignored.
 */
using System;
using System.Collections.Generic;

public class RuneEnchantCostTable : Singleton<RuneEnchantCostTable>, IClearable
{
	private Dictionary<Int32, RecipeCostSet> records = new Dictionary<Int32, RecipeCostSet>();

	private RuneEnchantCostTable()
	{
	}
	
	public static bool LoadTable(TableReader tableReader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (tableReader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader row in tableReader)
			{
				// Each record gets a fresh object from the factory, is filled by OnEvent, and is
				// handed to the table passed as an argument, which need not be this instance.
				IBattleEventListener c = factory.Invoke();
				c.OnEvent(row);
				table.Subscribe(c);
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
		RecipeCostSet d = listener as RecipeCostSet;
		if (d != null)
		{
			AddRecord(d.Id, d);
		}
	}
	
	public void AddRecord(Int32 index, RecipeCostSet DT_RuneEnchant)
	{
		records.Add(index, DT_RuneEnchant);
	}
	
	/// <summary>
	/// Alias of GetRecord; a missing index yields null after an error report.
	/// </summary>
	public RecipeCostSet Get(Int32 index) => GetRecord(index);
	public RecipeCostSet GetRecord(Int32 index)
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

	public Dictionary<int, RecipeCostSet> GetAll()
	{
		return records;
	}
}
