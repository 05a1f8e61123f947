/*
 * Keeps GroupRecord rows keyed by Id. Records reach Subscribe from the static LoadTable loop over
 * the [Table] section, and anything that is not a GroupRecord is ignored.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class SkillTable5 : Singleton<SkillTable5>, IClearable
{
	private Dictionary<int, GroupRecord> entries = new Dictionary<int, GroupRecord>();

	private SkillTable5()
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
		// Returns true whether or not the section was found.
		return true;
	}

	public void Clear()
	{
		entries.Clear();
	}

	public void Subscribe(IBattleEventListener record)
	{
		GroupRecord data = record as GroupRecord;
		if (data != null)
		{
			Add(data.Id, data);
		}
	}

	public void Add(int index, GroupRecord data)
	{
		// Throws on a repeated Id.
		entries.Add(index, data);
	}

	public GroupRecord FindEntry(int index)
	{
		try
		{
			return entries[index];
		}
		catch
		{
			// The message names the runtime type, here SkillTable5, and the missing index; the
			// caller then receives null.
			string tableName = base.GetType().Name;
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", tableName, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
		}
		return null;
	}

	public Dictionary<int, GroupRecord> GetAll()
	{
		return entries;
	}
}
