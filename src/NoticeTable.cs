/*
 * Singleton index of NoticeInfo rows keyed by their Slot rather than an Id. Load feeds each
 * "[Table]" record through a factory-built listener into Subscribe, which drops other listener
 * types.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class NoticeTable : Singleton<NoticeTable>, IClearable
{
	private Dictionary<int, NoticeInfo> table = new Dictionary<int, NoticeInfo>();

	private NoticeTable()
	{
	}

	public static bool Load(TableReader reader, IClearable target, AssetLoader.TableFactory factory)
	{
		if (reader.HasSection("[Table]"))
		{
			foreach (TableReader.IRecordReader record in reader)
			{
				IBattleEventListener item = factory();
				item.OnEvent(record);
				target.Subscribe(item);
			}
		}
		return true;
	}

	public void Clear()
	{
		table.Clear();
	}

	public void Subscribe(IBattleEventListener item)
	{
		if (item is NoticeInfo)
		{
			Add(((NoticeInfo)item).Slot, (NoticeInfo)item);
		}
	}

	public void Add(int index, NoticeInfo info)
	{
		// Dictionary.Add throws on a repeated Slot, so a duplicate stops loading instead of being
		// reported.
		table.Add(index, info);
	}

	public NoticeInfo Find(int index)
	{
		try
		{
			return table[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	public Dictionary<int, NoticeInfo> GetAll()
	{
		// Returns the live dictionary, so changes made by callers alter the table itself.
		return table;
	}
}
