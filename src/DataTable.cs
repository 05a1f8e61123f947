/*
 * Caches ActorData2 records by Id. LoadTable reads each row of the "[Table]" section, builds an
 * item with the factory, fills it through OnEvent and passes it to the target's Subscribe, which
 * keeps only ActorData2 items. Lookups by id or by category report a TableIndex error and return
 * null when nothing matches.
 */
using System;
using System.Collections.Generic;

using PELRINEX.Libs;

public class DataTable : Singleton<DataTable>, IClearable
{
    /// <summary>
    /// 데이터 테이블
    /// </summary>
    private Dictionary<int, ActorData2> table = new Dictionary<int, ActorData2>();

    private DataTable()
    {
    }

    /// <summary>
    /// .Csv 영역을 가져와서 초기화해주는 함수
    /// </summary>
    public static bool LoadTable(TableReader reader, IClearable target, AssetLoader.TableFactory factory)
    {
        // A missing section loads nothing but still returns true.
        if (reader.ReadSection("[Table]"))
        {
            foreach (TableReader.IRecordReader record in reader)
            {
                IBattleEventListener item = factory.Invoke();
                item.OnEvent(record);

                // 로우 데이터 캐싱
                target.Subscribe(item);
            }
        }

        return true;
    }

    public void Clear()
    {
        table.Clear();
    }

    /// <summary>
    /// Listeners that are not ActorData2 are ignored without an error.
    /// </summary>
    public void Subscribe(IBattleEventListener listener)
    {
        ActorData2 data = listener as ActorData2;
        if (data != null)
        {
            Add(data.Id, data);
        }
    }

    public void Add(int id, ActorData2 data)
    {
        // Dictionary.Add throws on a duplicate id, and LoadTable does not catch it, so loading
        // stops at the second row with that id.
        table.Add(id, data);
    }

    public ActorData2 Get(int id)
    {
        try
        {
            // A missing key makes the indexer throw; the catch reports it and falls through to
            // return null.
            return table[id];
        }
        catch
        {
            string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
        }

        return null;
    }


    public ActorData2 Get(EffectTiming category)
    {
        // Linear scan that returns the first record whose Category matches.
        Dictionary<int, ActorData2>.ValueCollection.Enumerator enumerator = table.Values.GetEnumerator();
        ActorData2 data = null;
        while (enumerator.MoveNext())
        {
            data = enumerator.Current as ActorData2;
            if (data.Category == category)
            {
                return data;
            }
        }

        string message = string.Format("{0} 테이블에 없는 패턴 {1}입니다", GetType().Name, category);
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);

        return null;
    }

    public Dictionary<int, ActorData2> GetAll()
    {
        // Returns the live dictionary, so changes made by callers alter the table itself.
        return table;
    }
}
