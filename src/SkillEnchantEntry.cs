/*
 * Keeps EnchantStepRecord rows by id in a singleton. ParseTable creates each row through the
 * factory, fills it from the reader and passes it to the target's Subscribe, which keeps only
 * EnchantStepRecord instances.
 */
using System;
using System.Collections.Generic;

public class SkillEnchantEntry : Singleton<SkillEnchantEntry>, IClearable
{
    private Dictionary<int, EnchantStepRecord> table = new Dictionary<int, EnchantStepRecord>();

	SkillEnchantEntry()
	{
	}
	
	/// <summary>
	/// Returns true even when no [Table] section exists, which leaves the target empty of new rows.
	/// </summary>
	public static bool ParseTable(TableReader reader, IClearable target, AssetLoader.TableFactory factory)
	{
		if (reader.SeekSection("[Table]") == true)
		{
			foreach (var a in reader)
			{
				TableReader.IRecordReader record = a as TableReader.IRecordReader;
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

    public void Subscribe(IBattleEventListener listener)
	{
        EnchantStepRecord item = listener as EnchantStepRecord;
        if (item != null)
            Add(item.Id, item);
    }

    public void Add(int id, EnchantStepRecord record)
    {
        // Dictionary.Add throws on a duplicate id, and the exception propagates out of ParseTable.
        table.Add(id, record);
    }

    public EnchantStepRecord Get(int id)
	{
        // A missing id is reported under the TableIndex category and returns null instead of
        // throwing.
        try
        {
            return table[id];
        }
        catch
        {
            string error = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, error, 2);
        }

        return null;
    }
    
    public Dictionary<int, EnchantStepRecord> GetAll()
    {
        // Returns the live dictionary, so changes to it alter the table.
        return table;
    }
}
