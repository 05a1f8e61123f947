/*
 * Holds companion rows in one shared instance, keyed by Id. LoadTable builds a row for each record
 * through the factory and passes it to Subscribe, which stores only CompanionData2 rows. A reload
 * needs Clear first, because a repeated Id throws. Lookups go by Id or scan for a companion group,
 * and a miss is reported to ErrorProcessManager and returns null.
 */
using PELRINEX.Libs;
using System;
using System.Collections.Generic;

public class CompanionTable : Singleton<CompanionTable>, IClearable
{
    #region 싱글톤 및 인강스 생성

    private CompanionTable() : base() { }

    #endregion

    Dictionary<int, CompanionData2> Dic = new Dictionary<int, CompanionData2>();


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
        CompanionData2 rtd = aRow as CompanionData2;
        if (rtd != null) Add(rtd.Id, rtd);
    }

    public void Add(Int32 aIdx, CompanionData2 aRow)
    {
        // Dictionary.Add throws ArgumentException for an Id that is already present.
        Dic.Add(aIdx, aRow);
    }
    #endregion

    #region 테이블 데이터 랜던 제공

    /// <summary>
    /// 인덱스로 찾기
    /// </summary>
    /// <param name="aIndex"></param>
    /// <returns></returns>
    public CompanionData2 Get(Int32 aIndex) => GetById(aIndex);
    /// <summary>
    /// Get and GetData forward unchanged to GetById.
    /// </summary>
    public CompanionData2 GetData(Int32 aIndex) => GetById(aIndex);
    public CompanionData2 GetById(Int32 aIndex)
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

    public CompanionData2 FindByCompanionGroup(Int32 aGroupIndex)
    {
        CompanionData2 rtd = null;
        var lines = Dic.Values.GetEnumerator();
        while (lines.MoveNext())
        {
            rtd = lines.Current;
            // Returns the first match in dictionary enumeration order, so when companions share a
            // group index, which one comes back depends on that order.
            if (rtd.CompanionGroupIndex == aGroupIndex)
            {
                return rtd;
            }
        }

        string _msg = string.Format("{0} 테이블에 없는 그룹 인덱스 {1}를 찾을 수 없습니다", GetType().Name, aGroupIndex);
        ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _msg, 2);
        return null;
    }

    /// <summary>
    /// 전체 반환
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, CompanionData2> GetAll()
    {
        // Returns the live dictionary, not a copy.
        return Dic;
    }
    #endregion
}
