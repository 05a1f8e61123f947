/*
 * Stores MoneyData rows, one per Id. The static Load reads each row of the [Table] section into a
 * factory-made record and passes it to the given table's Subscribe, which keeps only MoneyData;
 * Load returns true even when the section is absent. Get looks a row up by Id and, on a miss,
 * reports a TableIndex error and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoneyDataTable : Singleton<MoneyDataTable>, IClearable
{
    private Dictionary<int, MoneyData> rows = new Dictionary<int, MoneyData>();

    private MoneyDataTable()
    {
    }

    public static bool Load(TableReader reader,
        IClearable table,
        AssetLoader.TableFactory factory)
    {
        if (reader.MoveToSection("[Table]"))
        {
            foreach (TableReader.IRecordReader Value in reader)
            {
                IBattleEventListener record = factory();
                record.OnEvent(Value);
                table.Subscribe(record);
            }
        }

        return true;
    }

    public void Clear()
    {
        rows.Clear();
    }

    public void Subscribe(IBattleEventListener listener)
    {
        MoneyData temp = listener as MoneyData;
        if (temp != null)
        {
            Add(temp.Id, temp);
        }
    }

    public void Add(int key, MoneyData record)
    {
        // Dictionary.Add throws on a duplicate Id. The exception propagates out of Load, and the
        // remaining rows are not read.
        rows.Add(key, record);
    }

    public MoneyData Get(int id)
    {
        try
        {
            return rows[id];
        }
        catch
        {
            string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            return null;
        }
    }

    /// <summary>
    /// This returns the live dictionary that Get reads from.
    /// </summary>
    public Dictionary<int, MoneyData> GetRows()
    {
        return rows;
    }
}
