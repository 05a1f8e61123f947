/*
 * Stores ScoreRecord rows keyed by Id. The static LoadRows reads each record under the "[Table]"
 * section, builds a row from the factory, and lets the row parse itself. It then hands the row to
 * the target's Subscribe, which casts it and calls Add.
 */
using System.Collections.Generic;

public class ItemTable2 : Singleton<ItemTable2>, IClearable
{
	Dictionary<int, ScoreRecord> rows = new Dictionary<int, ScoreRecord>();

	ItemTable2()
	{
	}

	///<summary> 테이블 파싱 </summary>
	public static bool LoadRows(TableReader reader, IClearable target, AssetLoader.TableFactory factory)
	{
		// With no such section nothing is read, yet true is still returned.
		if (reader.SeekSection("[Table]"))
		{
			foreach (TableReader.IRecordReader table in reader)
			{
				IBattleEventListener row = factory.Invoke();
				row.OnEvent(table);
				target.Subscribe(row);
			}
		}
		return true;
	}

	public void Clear()
	{
		rows.Clear();
	}

	public void Subscribe(IBattleEventListener data)
	{
		ScoreRecord row = data as ScoreRecord;
		if (row != null)
		{
			Add(row.Id, row);
		}
	}

	public void Add(int index, ScoreRecord record)
	{
		// A repeated index is reported and skipped, so the first row stored for that index is
		// kept.
		if (rows.ContainsKey(index))
		{
			string msg = string.Format("{0} 테이블에 같은 인덱스 {1}가 존재 합니다", this.GetType().Name, index);
			ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);

			return;
		}

		rows.Add(index, record);
	}

	public ScoreRecord GetRow(int index)
	{
		try
		{
			// A missing key throws here; the catch reports it and returns null, so callers must
			// check for null.
			return rows[index];
		}
		catch
		{
			string msg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", this.GetType().Name, index);
			ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);

			return null;
		}
	}

	public Dictionary<int, ScoreRecord> GetAllRows()
	{
		return rows;
	}
}
