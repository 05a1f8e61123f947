/*
 * Stores StoryMap rows keyed by Id. LoadRows feeds each parsed record of the "[Table]" section to
 * Subscribe, and GetRow looks rows up, reporting misses and returning null.
 */
using System.Collections.Generic;

public class StoryMapTable : Singleton<StoryMapTable>, IClearable
{
	Dictionary<int, StoryMap> rows = new Dictionary<int, StoryMap>();

	StoryMapTable()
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
		StoryMap row = data as StoryMap;
		if (row != null)
		{
			// Rows of other types are skipped; a repeated Id makes Dictionary.Add inside Add
			// throw.
			Add(row.Id, row);
		}
	}

	public void Add(int index, StoryMap map)
	{
		rows.Add(index, map);
	}

	public StoryMap GetRow(int index)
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

	/// <summary>
	/// The live dictionary is returned, so changes made by callers alter the table itself.
	/// </summary>
	public Dictionary<int, StoryMap> GetAllRows()
	{
		return rows;
	}
}
