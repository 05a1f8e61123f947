/*
 * Holds StoryLine rows by id in a singleton. ParseTable walks the [Table] section, fills one
 * factory-made listener per record and passes it to the target's Subscribe. Subscribe silently
 * drops any listener that is not a StoryLine.
 */
using System;
using System.Collections.Generic;

public class StoryLineTable : Singleton<StoryLineTable>, IClearable
{
    private Dictionary<int, StoryLine> table = new Dictionary<int, StoryLine>();

	StoryLineTable()
	{
	}

	public static bool ParseTable(TableReader reader, IClearable target, AssetLoader.TableFactory factory)
	{
		// If the section is missing, nothing is added and the method still reports success.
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
        StoryLine item = listener as StoryLine;

        if (item != null)
            Add(item.Id, item);
    }

    public void Add(int id, StoryLine line)
    {
        // Throws on a repeated id, so each id must be unique in the table data.
        table.Add(id, line);
    }

    public StoryLine Get(int id)
	{
        // An absent id raises KeyNotFoundException, which is caught here, logged with the type
        // name and id, and turned into null.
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

    public Dictionary<int, StoryLine> GetAll()
    {
        // The dictionary is returned as is, not a copy.
        return table;
    }
}
