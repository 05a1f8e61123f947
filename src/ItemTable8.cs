/*
 * Holds UnitRecord rows in one shared instance, keyed by Id and loaded through LoadTable, the
 * factory and Subscribe. Clear must run before a reload, because a repeated Id throws. Rows are
 * fetched by Id, with a miss reported to ErrorProcessManager and returned as null, or collected by
 * Stage into a shared list sorted by Id.
 */
using PELRINEX.Libs;
using System;
using System.Collections.Generic;

public class ItemTable8 : Singleton<ItemTable8>, IClearable
{
    #region 싱글톤 및 인강스 생성

    private ItemTable8() : base() { }

    #endregion

    Dictionary<int, UnitRecord> Dic = new Dictionary<int, UnitRecord>();
    /// <summary>
    /// Scratch list reused and returned by GetByGroup.
    /// </summary>
    List<UnitRecord> _table = new List<UnitRecord>();


    #region 테이블 핸들링

    public static Boolean LoadTable(TableReader aInfo, IClearable aTable, AssetLoader.TableFactory aFunc)
    {
        // Rows are read only when this check is true; the result is true either way.
        if (aInfo.Equals("[Table]") == true)
        {
            foreach (TableReader.IRecordReader attList in aInfo)
            {
                IBattleEventListener rtd = aFunc.Invoke();
                rtd.OnEvent(attList);
                aTable.Subscribe(rtd);
            }
        }
        return true;
    }

    public void Clear()
    {
        Dic.Clear();
    }

    public void Subscribe(IBattleEventListener aRow)
    {
        UnitRecord rtd = aRow as UnitRecord;
        if (rtd != null) Add(rtd.Id, rtd);
    }

    public void Add(Int32 aIdx, UnitRecord aRow)
    {
        Dic.Add(aIdx, aRow);
    }
    #endregion

    #region 테이블 데이터 랜던 제공

    /// <summary>
    /// 인덱스로 찾기
    /// </summary>
    /// <param name="aIndex"></param>
    /// <returns></returns>
    public UnitRecord GetById(Int32 aIndex)
    {
        // Any exception from the indexer is reported under TableIndex with level 2 and becomes a
        // null result.
        try
        {
            return Dic[aIndex];
        }
        catch
        {
            string _msg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, aIndex);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _msg, 2);
            return null;
        }
    }

    public List<UnitRecord> GetByGroup(Int32 aStage)
    {
        // Callers get this shared list back, so the next call replaces its contents.
        _table.Clear();

        UnitRecord rtd = null;
        var lines = Dic.Values.GetEnumerator();
        while (lines.MoveNext())
        {
            rtd = lines.Current;
            if (rtd.Stage == aStage)
            {
                _table.Add(rtd);
            }
        }

        // Sorts ascending by Id, so Ids 7, 3, 5 come back as 3, 5, 7. When no row has the stage,
        // an empty list is returned without an error report.
        _table.Sort((x, y) => x.Id.CompareTo(y.Id));

        return _table;
    }

    /// <summary>
    /// 전체 반환
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, UnitRecord> GetAll()
    {
        return Dic;
    }
    #endregion
}
