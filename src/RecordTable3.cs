/*
 * Keeps the loaded EnemyTalkRecord rows keyed by their Id. LoadTable seeks the [Table] section,
 * builds each row through the factory, fills it from its line and hands it to the target's
 * Subscribe, which stores only EnemyTalkRecord rows. Lookups go by Id through Get, or by
 * CompanionIndex through a linear scan. A miss on either reports a TableIndex error and returns
 * null.
 */
using System.Collections.Generic;

public class RecordTable3 :
    Singleton<RecordTable3>, IClearable
{
    Dictionary<int, EnemyTalkRecord> records =
        new Dictionary<int, EnemyTalkRecord>();

    RecordTable3()
    {

    }

    public static bool LoadTable(
        TableReader
            reader,
        IClearable
            target,
        AssetLoader.TableFactory
            factory
    )
    {
        // When the section is not found, nothing is added, yet true is still returned.
        if (reader.Seek("[Table]"))
        {
            foreach (var line in reader)
            {
                IBattleEventListener Data = factory();
                Data.OnEvent(line);
                target.Subscribe(Data);
            }
        }
        return true;
    }
    public void Clear()
    {
        records.Clear();
    }

    public void Subscribe(
        IBattleEventListener
            listener)
    {
        EnemyTalkRecord record =
            listener as EnemyTalkRecord;
        if (
            record != null)
        {
            Subscribe(record.Id,
                record);
        }
    }

    public void Subscribe(int id, EnemyTalkRecord record)
    {
        // Dictionary.Add throws on a duplicate id, so each Id must be unique and Clear must run
        // before a reload.
        records.Add(id, record);
    }

    public EnemyTalkRecord Get(int index)
    {
        EnemyTalkRecord Data = null;

        if (records.TryGetValue(index,
                out Data)
           ) { return Data; }
        string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다",
                                       this.GetType().Name,
                                       index);
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory
                                                                .TableIndex,
                                                      message, 2);

        return null;
    }

    public EnemyTalkRecord GetByCompanionIndex(int companionIndex)
    {
        EnemyTalkRecord result = null;
        // Scans in dictionary order and returns the first match, so its cost grows with the
        // table's size.
        foreach (var record in records.Values)
        {
            result = record;
            if (result.CompanionIndex == companionIndex)
            {
                return result;
            }
        }

        string message = string.Format("{0} 테이블에서 CompanionIndex 인덱스 {1}를 찾을 수 없습니다",
                                       GetType().Name,
                                       companionIndex);
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory
                                                                .TableIndex,
                                                      message, 2);
        return null;
    }
    public Dictionary<int, EnemyTalkRecord> GetAll()
    {
        // Returns the live dictionary, not a copy, so changes made by callers alter the table.
        return records;
    }
}
