using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;

public class SpellTable : Singleton<SpellTable>, IClearable
{
    Dictionary<int, SpellData> records = new Dictionary<int, SpellData>();

    private SpellTable() { }
    /// <summary>
    /// Builds one record per row of the "[Table]" section. Returns true even when the section is
    /// absent, leaving the table empty.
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
    public void Subscribe(IBattleEventListener listener)
    {
        SpellData record = listener as SpellData;
        if (record != null)
        {
            // Dictionary.Add throws on a duplicate id, which stops the load.
            Add(record.Id, record);
        }
    }
    public void Add(int id, SpellData data)
    {
        records.Add(id, data);
    }
    public SpellData Get(int index)
    {
        // A missing id is reported and yields null instead of throwing.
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
    public SpellData Get(EffectTiming timing, EffectCatalog.EffType effType)
    {
        IEnumerator enumerator = records.Values.GetEnumerator();

        SpellData record = null;
        // Linear scan. With several matching records, which one is returned depends on Dictionary
        // enumeration order.
        while (enumerator.MoveNext())
        {
            record = enumerator.Current as SpellData;
            if (record.Target == timing && record.EffType == effType)
            {
                return record;
            }
        }

        string message = string.Format("{0} 테이블에 없는 패턴 {1}, 타입 {2}입니다", this.GetType().Name, timing, effType);
        ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
        return null;

    }
    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<int, SpellData> GetAll()
    {
        return records;
    }
}
