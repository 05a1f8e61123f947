using System.Collections.Generic;
using PELRINEX.Libs;

public class CompanionMakingGroupManager : Singleton<CompanionMakingGroupManager>, IClearable
{
    Dictionary<int, CompanionMakingData> records = new Dictionary<int, CompanionMakingData>();
    List<CompanionMakingData> results = new List<CompanionMakingData>();

    private CompanionMakingGroupManager() { }
    /// <summary>
    /// Returns true even without a "[Table]" section.
    /// </summary>
    public static bool Load(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        if (reader.FindSection("[Table]") == true)
        {
            foreach (TableReader.IRecordReader row in reader)
            {
                IBattleEventListener record = factory();
                record.OnEvent(row);
                table.Subscribe(record);
            }
        }
        return true;
    }
    public void Clear()
    {
        records.Clear();
    }
    /// <summary>
    /// Listeners of any other type are ignored.
    /// </summary>
    public void Subscribe(IBattleEventListener listener)
    {
        CompanionMakingData record = listener as CompanionMakingData;
        if (record != null)
        {
            Add(record.Id, record);
        }
    }
    public void Add(int id, CompanionMakingData data)
    {
        // Duplicate ids throw, which stops the load.
        records.Add(id, data);
    }
    public CompanionMakingData Get(int index)
    {
        try
        {
            return records[index];
        }
        catch
        {
            string msg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", this.GetType().Name, index);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
            return null;
        }
    }
    /// <summary>
    /// Returns the shared results list, cleared and refilled on every call, so callers must copy it
    /// before calling again. It is empty when no record has the level.
    /// </summary>
    public List<CompanionMakingData> GetByLevel(int level)
    {
        results.Clear();

        CompanionMakingData record = null;
        Dictionary<int, CompanionMakingData>.ValueCollection.Enumerator enumerator = records.Values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            record = enumerator.Current;
            if (record.Level == level)
            {
                results.Add(record);
            }
        }

        // Sorting by id fixes the order regardless of Dictionary enumeration order.
        results.Sort((CompanionMakingData x, CompanionMakingData y) =>
        {
            return x.Id.CompareTo(y.Id);
        });

        return results;
    }
    public Dictionary<int, CompanionMakingData> GetAll()
    {
        return records;
    }
}
