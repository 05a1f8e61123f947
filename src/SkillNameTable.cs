/*
 * Singleton store of AwakenNameData rows keyed by Id. LoadFromReader walks the records of the
 * "[Table]" section, lets the factory build each row and read its columns, then hands it to the
 * given table's Subscribe, which keeps it only if it is AwakenNameData. Get, GetData and GetRow
 * all look rows up by Id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class SkillNameTable : Singleton<SkillNameTable>, IClearable
{
	private Dictionary<int, AwakenNameData> rows = new Dictionary<int, AwakenNameData>();
	private SkillNameTable()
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
		// True is returned even if the section is missing, in which case nothing is added.
		return true;
	}

	
	public void Clear()
	{
		this.rows.Clear();
	}

	
	public void Subscribe(IBattleEventListener listener)
	{
		AwakenNameData row = listener as AwakenNameData;
		if (row != null)
		{
			this.Add(row.Id, row);
		}
	}

	public void Add(int id, AwakenNameData row)
	{
		// A repeated Id makes Dictionary.Add throw, and the load loop does not catch it.
		this.rows.Add(id, row);
	}

	public AwakenNameData Get(int index) => GetRow(index);
	public AwakenNameData GetData(int index) => GetRow(index);
	public AwakenNameData GetRow(int index)
	{
		AwakenNameData result;
		try
		{
			// A missing key is reported under TableIndex and yields null, so every lookup method
			// can return null.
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

	public Dictionary<int, AwakenNameData> GetAllRows()
	{
		return this.rows;
	}

}
