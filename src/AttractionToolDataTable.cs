/*
 * Stores AttractionToolData rows in one shared singleton, keyed by each row's Id. LoadFromReader
 * fills a table from the "[Table]" section: each row goes through the factory, then OnEvent, then
 * Subscribe. Get and GetAll read the result.
 */
using System;
using System.Collections.Generic;
public class AttractionToolDataTable : Singleton<AttractionToolDataTable>, IClearable
{
	private Dictionary<int, AttractionToolData> records = new System.Collections.Generic.Dictionary<int, AttractionToolData>();

	private AttractionToolDataTable()
	{
	}

	/// <summary>
	/// Returns true even when the section is absent. Rows whose factory object the target table
	/// does not accept are silently dropped by its Subscribe.
	/// </summary>
	public static bool LoadFromReader(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader current in reader)
			{
				IBattleEventListener record = factory();
				record.OnEvent(current);
				table.Subscribe(record);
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
		if (listener is AttractionToolData toolData)
		{
			Add(toolData.Id, toolData);
		}
	}

	/// <summary>
	/// Dictionary.Add throws on a repeated id, so reloading without calling Clear first fails at
	/// the first row.
	/// </summary>
	public void Add(int id, AttractionToolData toolData)
	{
		records.Add(id, toolData);
	}

	/// <summary>
	/// An unknown index is reported to ErrorProcessManager as a TableIndex error, and the caller
	/// gets null.
	/// </summary>
	public AttractionToolData Get(int index)
	{
		try
		{
			return records[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	/// <summary>
	/// Hands out the live dictionary itself, so changes made by a caller change the table.
	/// </summary>
	public Dictionary<int, AttractionToolData> GetAll()
	{
		return records;
	}
}
