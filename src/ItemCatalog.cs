/*
 * Holds ItemData2 records keyed by Id in a singleton catalog. LoadTable builds one row object per
 * record through the factory, Subscribe keeps only ItemData2 rows, and GetRecord reports a missing
 * index and returns null.
 */
using System;
using System.Collections.Generic;

public class ItemCatalog : Singleton<ItemCatalog>, IClearable
{
	private Dictionary<Int32, ItemData2> records = new Dictionary<Int32, ItemData2>();

	private ItemCatalog()
	{
	}

	/// <summary>
	/// Reads only when the "[Table]" section is found; otherwise nothing is added, yet true is
	/// still returned.
	/// </summary>
	public static bool LoadTable(TableReader tableReader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (tableReader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader row in tableReader)
			{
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
		ItemData2 d = listener as ItemData2;
		if (d != null)
		{
			AddRecord(d.Id, d);
		}
	}
	
	public void AddRecord(Int32 index, ItemData2 DT_EnchantRuneOption)
	{
		// Dictionary.Add throws on a duplicate Id, so each Id may appear once per load.
		records.Add(index, DT_EnchantRuneOption);
	}
	
	public ItemData2 GetRecord(Int32 index)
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

	public Dictionary<int, ItemData2> GetAll()
	{
		// Returns the live dictionary, so callers' changes alter the catalog.
		return records;
	}
}
