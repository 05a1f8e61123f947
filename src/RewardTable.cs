/*
 * Stores RewardRow rows keyed by their Index field. They are filled through the same LoadRows,
 * Subscribe and Add path as the other tables and read back with Get or GetRow.
 */
using System.Collections.Generic;

public class RewardTable : Singleton<RewardTable>, IClearable
{
	Dictionary<int, RewardRow> rows = new Dictionary<int, RewardRow>();

	RewardTable()
	{
	}

	///<summary> 테이블 파싱 </summary>
	public static bool LoadRows(TableReader reader, IClearable target, AssetLoader.TableFactory factory)
	{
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
		RewardRow row = data as RewardRow;
		// Objects that are not a RewardRow fail the cast and are ignored without a report.
		if (row != null)
		{
			Add(row.Index, row);
		}
	}

	public void Add(int index, RewardRow record)
	{
		// A repeated index makes Dictionary.Add throw ArgumentException, which propagates out
		// through Subscribe and LoadRows.
		rows.Add(index, record);
	}

	public RewardRow Get(int index) => GetRow(index);
	public RewardRow GetRow(int index)
	{
		try
		{
			return rows[index];
		}
		catch
		{
			string msg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", this.GetType().Name, index);
			ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);

			return null;
		}
	}

	public Dictionary<int, RewardRow> GetAllRows()
	{
		return rows;
	}
}
