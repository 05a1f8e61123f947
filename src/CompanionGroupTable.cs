/*
 * Singleton lookup of CompanionGroup rows by Id, filled when the static Load feeds factory-built,
 * self-parsing records into Subscribe. Records of any other type are dropped there without notice.
 * Lookups go through Get, which reports a missing Id instead of throwing.
 */
using System.Collections.Generic;

public class CompanionGroupTable : Singleton<CompanionGroupTable>, IClearable
{
    private Dictionary<int, CompanionGroup> m_TableDatas = new Dictionary<int, CompanionGroup>();

    private CompanionGroupTable()
    {
    }

    public static bool Load(TableReader reader, IClearable manager, AssetLoader.TableFactory factory)
    {
        if (reader.HasSection("[Table]"))
        {
            foreach (TableReader.IRecordReader item in reader)
            {
                IBattleEventListener result = factory(); // create
                result.OnEvent(item); // set data from
                manager.Subscribe(result); // add table
            }
        }

        return true;
    }

    public void Clear()
    {
        m_TableDatas.Clear();
    }

    /// <summary>
    /// The pattern match filters by runtime type, so a factory that yields the wrong row type
    /// leaves the table empty without an error.
    /// </summary>
    public void Subscribe(IBattleEventListener record)
    {
        if (record is CompanionGroup group)
        {
            Add(group.Id, group);
        }
    }

    public void Add(int key, CompanionGroup table)
    {
        m_TableDatas.Add(key, table);
    }

    /// <summary>
    /// Any exception from the lookup, such as KeyNotFoundException for an unknown Id, is reported
    /// and turned into null, so callers must check for null.
    /// </summary>
    public CompanionGroup Get(int index)
    {
        try
        {
            return m_TableDatas[index];
        }
        catch
        {
            string message = $"{base.GetType().Name} 테이블에 없는 인덱스 {index}입니다";
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            return null;
        }
    }

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made by callers change the table itself.
    /// </summary>
    public Dictionary<int, CompanionGroup> GetRows()
    {
        return m_TableDatas;
    }
}
