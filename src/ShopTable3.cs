/*
 * Singleton store for ShopRow entries keyed by their Id. Load fills it by creating rows with the
 * factory, letting each parse its record, and sending it to the manager's Subscribe. Callers then
 * fetch rows with Get or GetRows and must Clear the store before loading it again.
 */
using System.Collections.Generic;

public class ShopTable3 : Singleton<ShopTable3>, IClearable
{
    private Dictionary<int, ShopRow> m_TableDatas = new Dictionary<int, ShopRow>();

    private ShopTable3()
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
    /// Rows that are not ShopRow are skipped without notice.
    /// </summary>
    public void Subscribe(IBattleEventListener record)
    {
        if (record is ShopRow row)
        {
            Add(row.Id, row);
        }
    }

    /// <summary>
    /// A duplicate key makes Dictionary.Add throw, and Load does not catch that exception.
    /// </summary>
    public void Add(int key, ShopRow table)
    {
        m_TableDatas.Add(key, table);
    }

    /// <summary>
    /// Returns null after reporting when the Id is unknown.
    /// </summary>
    public ShopRow Get(int index)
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

    public Dictionary<int, ShopRow> GetRows()
    {
        return m_TableDatas;
    }
}
