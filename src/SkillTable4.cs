/*
 * Stores ItemDetailRecord rows keyed by Id and answers lookups by Id and by Tag. Load fills the
 * table from the [Table] section through a factory and Subscribe, which discards other record
 * types. FindByGroup scans every row, collects those whose Tag matches, and sorts them by Grade
 * into a list that the table reuses across calls.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillTable4 : Singleton<SkillTable4>, IClearable
{
    /// <summary>
    /// The comparison delegate is created on first use and then shared by every later sort, so no
    /// new delegate is allocated per call.
    /// </summary>
    static System.Comparison<ItemDetailRecord> orderComparison = null;

    private Dictionary<int, ItemDetailRecord> rows = new Dictionary<int, ItemDetailRecord>();
    /// <summary>
    /// This buffer is reused by FindByGroup. Each call clears it, so a list returned earlier
    /// changes on the next call.
    /// </summary>
    private List<ItemDetailRecord> results = new List<ItemDetailRecord>();

    private SkillTable4()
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
        ItemDetailRecord temp = listener as ItemDetailRecord;
        if (temp != null)
        {
            Add(temp.Id, temp);
        }
    }

    public void Add(int key, ItemDetailRecord record)
    {
        // A duplicate Id makes Dictionary.Add throw, which ends the load.
        rows.Add(key, record);
    }

    public ItemDetailRecord Get(int id)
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

    public List<ItemDetailRecord> FindByGroup(int group)
    {
        // Clearing here empties whatever list a previous caller still holds.
        results.Clear();

        ItemDetailRecord record = null;
        Dictionary<int, ItemDetailRecord>.ValueCollection.Enumerator enumerator = rows.Values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            record = enumerator.Current;
            // Matching is on Tag, not on the dictionary key.
            if (record.Tag == group)
                results.Add(record);
        }

        if (orderComparison == null)
        {
            orderComparison = delegate (ItemDetailRecord x, ItemDetailRecord y) { return x.Grade.CompareTo(y.Grade); };
        }

        // List.Sort is not stable, so records with equal Grade may come back in any order.
        results.Sort(orderComparison);

        return results;
    }

    public Dictionary<int, ItemDetailRecord> GetRows()
    {
        return rows;
    }
}
