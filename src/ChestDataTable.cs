/*
 * Singleton store of ChestInfo rows keyed by Id. LoadFromReader walks the records of the "[Table]"
 * section, has the factory build each row, lets the row read its own columns, then passes it to
 * the given table's Subscribe, which keeps only ChestInfo rows. Lookups by Id return the stored
 * row.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class ChestDataTable : Singleton<ChestDataTable>, IClearable
{
	private Dictionary<int, ChestInfo> rows = new Dictionary<int, ChestInfo>();
	private ChestDataTable()
	{
	}

	public static bool LoadFromReader(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.MoveToSection("[Table]"))
		{
			using (IEnumerator<TableReader.IRecordReader> enumerator = reader.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					TableReader.IRecordReader current = enumerator.Current;
					IBattleEventListener record = factory();
					record.OnEvent(current);
					table.Subscribe(record);
				}
			}
		}
		// Returns true even when the section is missing, leaving the rows untouched.
		return true;
	}

	
	public void Clear()
	{
		this.rows.Clear();
	}

	
	public void Subscribe(IBattleEventListener listener)
	{
		ChestInfo row = listener as ChestInfo;
		if (row != null)
		{
			this.Add(row.Id, row);
		}
	}

	public void Add(int id, ChestInfo row)
	{
		// Dictionary.Add throws on a repeated Id, and nothing in the load loop catches it.
		this.rows.Add(id, row);
	}

	public ChestInfo FindById(int index) => GetRow(index);
	public ChestInfo Get(int index) => GetRow(index);
	public ChestInfo GetRow(int index)
	{
		ChestInfo result;
		try
		{
			// A missing key is reported under TableIndex and yields null instead of throwing, so
			// callers must check for null.
			result = this.rows[index];
		}
		catch
		{
			string text = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", base.GetType().Name, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, text, 2);
			result = null;
		}
		return result;
	}

	public Dictionary<int, ChestInfo> GetAllRows()
	{
		return this.rows;
	}

}
