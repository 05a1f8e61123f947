/*
 * Holds building level rows in one shared instance, keyed by each row's Id. LoadTable walks a
 * table reader, has the factory build and fill one row per record, and hands each row to
 * Subscribe, which stores it. Clear must run before a reload, because re-adding an existing Id
 * throws. Lookups either index the dictionary directly or scan every row for a facility and level.
 * A missing row is reported to ErrorProcessManager and returned as null.
 */
using PELRINEX.Libs;
using System;
using System.Collections.Generic;

public class BuildingTable : Singleton<BuildingTable>, IClearable
{
    #region 싱글톤 및 인강스 생성

    private BuildingTable() : base() { }

    #endregion
    Dictionary<int, BuildingLevel> Dic = new Dictionary<int, BuildingLevel>();
    /// <summary>
    /// Scratch list reused and returned by GetSortedByGroup; Clear does not empty it.
    /// </summary>
    List<BuildingLevel> _table = new List<BuildingLevel>();

    #region 테이블 핸들링

    public static Boolean LoadTable(TableReader aInfo, IClearable aTable, AssetLoader.TableFactory aFunc)
    {
        // Records are read only when this comparison is true, and the method returns true whether
        // or not any rows were loaded.
        if (aInfo.Equals("[Table]") == true)
        {
            foreach (TableReader.IRecordReader attList in aInfo)
            {
                // Each record gets a fresh row from the factory, is filled by OnEvent, and is then
                // offered to the target table, so factory and Subscribe must agree on the row
                // type.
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
        // Rows of any other type fail the cast and are dropped without a report.
        BuildingLevel rtd = aRow as BuildingLevel;
        if (rtd != null) Add(rtd.Id, rtd);
    }

    public void Add(Int32 aIdx, BuildingLevel aRow)
    {
        // Dictionary.Add throws ArgumentException when the Id is already present, so loading the
        // same rows twice without Clear stops the load.
        Dic.Add(aIdx, aRow);
    }
    #endregion

    #region 테이블 데이터 랜던 제공

    /// <summary>
    /// 인덱스로 찾기
    /// </summary>
    /// <param name="aIndex"></param>
    /// <returns></returns>
    public BuildingLevel GetById(Int32 aIndex)
    {
        // Any exception from the indexer, such as KeyNotFoundException for an absent Id, is
        // reported under TableIndex with level 2 and becomes a null result.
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

    /// <summary>
    /// Each of these names forwards unchanged to FindByGroupAndLevel.
    /// </summary>
    public BuildingLevel GetLevel(TownFacility aGroup, Int32 aLevel) => FindByGroupAndLevel(aGroup, aLevel);
    public BuildingLevel GetBuildingLevel(TownFacility aGroup, Int32 aLevel) => FindByGroupAndLevel(aGroup, aLevel);
    public BuildingLevel GetBuilding_Conf(TownFacility aGroup, Int32 aLevel) => FindByGroupAndLevel(aGroup, aLevel);
    public BuildingLevel GetBuildingUpgradeTable(TownFacility aGroup, Int32 aLevel) => FindByGroupAndLevel(aGroup, aLevel);
    public BuildingLevel GetBuilding(TownFacility aGroup, Int32 aLevel) => FindByGroupAndLevel(aGroup, aLevel);
    public BuildingLevel FindBuildingLevelRoleData(TownFacility aGroup, Int32 aLevel) => FindByGroupAndLevel(aGroup, aLevel);
    public BuildingLevel Get(TownFacility aGroup, Int32 aLevel) => FindByGroupAndLevel(aGroup, aLevel);
    public BuildingLevel GetAllCompanionLevelData(TownFacility aGroup, Int32 aLevel) => FindByGroupAndLevel(aGroup, aLevel);
    public BuildingLevel FindByGroupAndLevel(TownFacility aGroup, Int32 aLevel)
    {
        BuildingLevel rtd = null;
        var lines = Dic.Values.GetEnumerator();
        while (lines.MoveNext())
        {
            rtd = lines.Current;
            // The level argument is compared with the row's Cost field, and the first match in
            // dictionary enumeration order wins.
            if (rtd.Category == aGroup && rtd.Cost == aLevel)
            {
                return rtd;
            }
        }

        string _msg = string.Format("{0} 테이블에 없는 타입 {1} : {2}, 레벨 {3}입니다", GetType().Name, aGroup.GetType().Name, aGroup, aLevel);
        ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _msg, 2);
        return null;
    }

    /// <summary>
    /// Each of these names forwards to GetSortedByGroup.
    /// </summary>
    public List<BuildingLevel> GetLevels(TownFacility aGroup) => GetSortedByGroup(aGroup);
    public List<BuildingLevel> GetLevelList(TownFacility aGroup) => GetSortedByGroup(aGroup);
    public List<BuildingLevel> GetBuildingLevels(TownFacility aGroup) => GetSortedByGroup(aGroup);
    public List<BuildingLevel> FindRoleOpenStep(TownFacility aGroup) => GetSortedByGroup(aGroup);
    public List<BuildingLevel> GetAllCompanionLevelData(TownFacility aGroup) => GetSortedByGroup(aGroup);
    public List<BuildingLevel> GetSortedByGroup(TownFacility aGroup)
    {
        // The returned list is the shared _table, so each call overwrites what an earlier caller
        // still holds.
        _table.Clear();

        BuildingLevel rtd = null;
        var lines = Dic.Values.GetEnumerator();
        while (lines.MoveNext())
        {
            rtd = lines.Current;
            //저장된 그룹 비교가 맞으면
            if (rtd.Category == aGroup)
            {
                _table.Add(rtd);
            }
        }

        // Sorts ascending by Cost, so Costs 3, 1, 2 come back as 1, 2, 3. List.Sort is not stable,
        // so rows with equal Cost have no fixed order.
        _table.Sort((x, y) => x.Cost.CompareTo(y.Cost));

        return _table;
    }

    /// <summary>
    /// 전체 반환
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, BuildingLevel> GetAll()
    {
        // Returns the live dictionary, so changes made through it alter the table itself.
        return Dic;
    }
    #endregion
}
