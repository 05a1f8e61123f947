/*
 * Keeps ListRecord rows in a singleton dictionary keyed by each row's Id. Load walks the records
 * of a reader's [Table] section, creates a row with the factory, lets the row read its own
 * columns, and passes it to the manager's Subscribe. Subscribe keeps only ListRecord rows. Get and
 * GetRows read the filled table, and Clear empties it before a reload.
 */
using System.Collections.Generic;

public class BuffTable : Singleton<BuffTable>, IClearable
{
    private Dictionary<int, ListRecord> m_TableDatas = new Dictionary<int, ListRecord>();

    private BuffTable()
    {
    }

    /// <summary>
    /// Returns true even without a [Table] section, in which case no rows are added.
    /// </summary>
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

    public void Subscribe(IBattleEventListener record)
    {
        if (record is ListRecord listRecord)
        {
            Add(listRecord.Id, listRecord);
        }
    }

    public void Add(int key, ListRecord table)
    {
        // Dictionary.Add throws on a repeated Id, so loading again without Clear fails at the
        // first row.
        m_TableDatas.Add(key, table);
    }

    public ListRecord Get(int index)
    {
        try
        {
            return m_TableDatas[index];
        }
        catch
        {
            string message = $"{GetType().Name} 테이블에 없는 인덱스 {index}입니다";
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            return null;
        }
    }

    public Dictionary<int, ListRecord> GetRows()
    {
        return m_TableDatas;
    }
}
