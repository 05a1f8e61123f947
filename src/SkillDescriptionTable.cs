/*
 * Singleton index of SkillDescriptionRecord entries keyed by Slot. Load turns each "[Table]"
 * record into a factory-built listener, fills it and passes it to Subscribe, which ignores other
 * listener types.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class SkillDescriptionTable : Singleton<SkillDescriptionTable>, IClearable
{
	private Dictionary<int, SkillDescriptionRecord> table = new Dictionary<int, SkillDescriptionRecord>();

	private SkillDescriptionTable()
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
		if (item is SkillDescriptionRecord)
		{
			Add(((SkillDescriptionRecord)item).Slot, (SkillDescriptionRecord)item);
		}
	}

	public void Add(int index, SkillDescriptionRecord info)
	{
		// No duplicate check here: a repeated Slot throws from Dictionary.Add.
		table.Add(index, info);
	}

	/// <summary>
	/// GetRow is an alias of Find, with the same null-on-missing behaviour.
	/// </summary>
	public SkillDescriptionRecord GetRow(int index) => Find(index);
	public SkillDescriptionRecord Find(int index)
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

	public Dictionary<int, SkillDescriptionRecord> GetAll()
	{
		// The returned dictionary is the live table, not a copy.
		return table;
	}
}
