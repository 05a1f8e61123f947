/*
 * Stores SaveRecord rows keyed by their Version field and groups them by Format. Load reads the
 * [Table] section through a factory and Subscribe, which ignores other record types. FindByGroup
 * returns the records whose Format matches, sorted by Version ascending, in a buffer that the
 * table reuses. GetData is an alias of Get.
 */
using System.Collections.Generic;
using UnityEngine;

public class SubStoryTable : Singleton<SubStoryTable>, IClearable
{
    /// <summary>
    /// The comparison is built on the first sort and reused by every later call.
    /// </summary>
    static System.Comparison<SaveRecord> idComparison = null;

    private Dictionary<int, SaveRecord> rows = new Dictionary<int, SaveRecord>();
    private List<SaveRecord> results = new List<SaveRecord>();

    private SubStoryTable()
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
        // Clearing the results buffer as well empties any list a caller still holds from
        // FindByGroup.
        results.Clear();
    }

    public void Subscribe(IBattleEventListener listener)
    {
        SaveRecord temp = listener as SaveRecord;
        if (temp != null)
        {
            // The key is Version, so two rows with the same Version make Dictionary.Add throw,
            // which stops the load.
            Add(temp.Version, temp);
        }
    }

    public void Add(int key, SaveRecord record)
    {
        rows.Add(key, record);
    }

    public SaveRecord GetData(int id) => Get(id);
    public SaveRecord Get(int id)
    {
        try
        {
            return rows[id];
        }
        catch
        {
            // On a missing key, the catch reports a TableIndex error naming this table and the id,
            // then returns null.
            string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            return null;
        }
    }

    public List<SaveRecord> FindByGroup(int group)
    {
        // The shared buffer is emptied first, so each call returns only this group's records.
        results.Clear();

        SaveRecord record = null;
        Dictionary<int, SaveRecord>.ValueCollection.Enumerator enumerator = rows.Values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            record = enumerator.Current;
            // Grouping is by Format, while the dictionary key is Version.
            if (record.Format == group)
                results.Add(record);
        }

        if (idComparison == null)
        {
            // Version is also the dictionary key, so no two results compare equal, and the sort
            // order is fully determined even though List.Sort is not stable.
            idComparison = delegate (SaveRecord x, SaveRecord y) { return x.Version.CompareTo(y.Version); };
        }

        results.Sort(idComparison);

        return results;
    }

    public Dictionary<int, SaveRecord> GetRows()
    {
        return rows;
    }
}
