/*
 * Singleton table of NoteRecord rows keyed by Id. The static Load turns every record of the
 * [Table] section into a row through the factory and the row's OnEvent, then routes it through the
 * manager's Subscribe into the dictionary. Get looks a row up and GetRows exposes every row.
 */
using System.Collections.Generic;

public class QuestTable2 : Singleton<QuestTable2>, IClearable
{
    private Dictionary<int, NoteRecord> m_TableDatas = new Dictionary<int, NoteRecord>();

    private QuestTable2()
    {
    }

    /// <summary>
    /// The manager receives each row, so which table gets filled depends on the manager passed in,
    /// not on this class.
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
        if (record is NoteRecord note)
        {
            Add(note.Id, note);
        }
    }

    public void Add(int key, NoteRecord table)
    {
        m_TableDatas.Add(key, table);
    }

    /// <summary>
    /// A missing key is caught, reported through ErrorProcessManager with the table's type name and
    /// the index, and answered with null.
    /// </summary>
    public NoteRecord Get(int index)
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

    public Dictionary<int, NoteRecord> GetRows()
    {
        return m_TableDatas;
    }
}
