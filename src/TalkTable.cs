/*
 * Stores TalkRecord rows by id in a singleton. ParseTable fills one factory-made listener per
 * record in the [Table] section, then hands it to the target's Subscribe. Subscribe keeps only
 * TalkRecord instances and indexes them by Id.
 */
using System;
using System.Collections.Generic;

public class TalkTable : Singleton<TalkTable>, IClearable
{
    private Dictionary<int, TalkRecord> table = new Dictionary<int, TalkRecord>();

	TalkTable()
	{
	}
	
	public static bool ParseTable(TableReader reader, IClearable target, AssetLoader.TableFactory factory)
	{
		// Returns true whether or not the section was found.
		if (reader.SeekSection("[Table]") == true)
		{
			foreach (var a in reader)
			{
				TableReader.IRecordReader record = a as TableReader.IRecordReader;
				IBattleEventListener ss = factory();
				ss.OnEvent(record);
				target.Subscribe(ss);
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
        TalkRecord item = listener as TalkRecord;
        if (item != null)
            Add(item.Id, item);
    }

    public void Add(int id, TalkRecord record)
    {
        // A second row with the same id makes Dictionary.Add throw.
        table.Add(id, record);
    }

    public TalkRecord Get(int id)
	{
        // A lookup miss is caught, reported as a TableIndex error and answered with null, so
        // callers must check for null.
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
    
    public Dictionary<int, TalkRecord> GetAll()
    {
        // Callers get the internal dictionary itself.
        return table;
    }
}
