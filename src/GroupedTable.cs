/*
 * Keeps LevelRange records grouped by their Id, so rows that share an Id end up together in one
 * RecordList2. Load builds one record per row through the factory, lets the record read itself,
 * and passes it to Subscribe. Subscribe keeps only LevelRange instances. Get returns the group for
 * an Id, or reports a lookup error and returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupedTable : Singleton<GroupedTable>, IClearable
{
    private Dictionary<int, RecordList2> rows = new Dictionary<int, RecordList2>();

    private GroupedTable()
    {
    }

    public static bool Load(TableReader reader,
        IClearable table,
        AssetLoader.TableFactory factory)
    {
        // Rows are read only from the [Table] section. When that section is missing nothing is
        // added, and true is still returned.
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
        LevelRange temp = listener as LevelRange;
        // Records of any other type are dropped without notice.
        if (temp != null)
        {
            Add(temp.Id, temp);
        }
    }

    public void Add(int key, LevelRange record)
    {
        RecordList2 temp = null;
        // A repeated key appends to the existing group instead of failing.
        if (rows.TryGetValue(key, out temp))
        {
            temp.Add(record);
        }
        else
        {
            temp = new RecordList2();
            temp.Add(record);
            rows.Add(key, temp);
        }
    }

    public RecordList2 Get(int id)
    {
        // A missing key throws inside the indexer. The catch turns that into a reported TableIndex
        // error naming this table and the id, then returns null, so callers must check for null.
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
    /// This returns the live dictionary, not a copy, so changes made by callers change the table.
    /// </summary>
    public Dictionary<int, RecordList2> GetRows()
    {
        return rows;
    }
}
