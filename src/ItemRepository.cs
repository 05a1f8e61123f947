/*
 * Singleton table of RuneItem rows keyed by Id. It is filled by LoadRows, which passes records
 * through a factory row, OnEvent and Subscribe. Rows are read by Id or collected by rune group.
 * Both group lookups fill and return the same shared list, sorted by Id.
 */
using System.Collections.Generic;
using System;
using Spine;
using PELRINEX.Libs;

public class ItemRepository : Singleton<ItemRepository>, IClearable {
    private Dictionary<int, RuneItem> mAllContainer = new Dictionary<int, RuneItem>();        
    /// <summary>
    /// This one list is reused by both group lookups. Each call clears and refills it, so a list
    /// returned earlier changes when either lookup runs again.
    /// </summary>
    private List<RuneItem> sorted_list = new List<RuneItem>();

    ItemRepository() {}

    public static bool LoadRows(TableReader reader, IClearable table, AssetLoader.TableFactory factory) {
        // Only the "[Table]" section is read, and the method returns true even when no rows were
        // found.
        if(reader.IsTable("[Table]")) {
            foreach(TableReader.IRecordReader record in reader) {
                var row = factory();
                row.OnEvent(record);
                table.Subscribe(row);
            }
        }
        return true;
    }

    public void Clear() {
        mAllContainer.Clear();
    }
    #region interface IClearable

#region 생성 및 셋팅
    /// <summary>
    /// 컬럼을 추가
    /// </summary>
    public void Subscribe(IBattleEventListener col) 
    {
        // Rows of any other type are skipped without a report.
        var colum = col as RuneItem;
        if(colum != null)
        {
            Subscribe(colum.Id, colum);
        }
    }
    /// <summary>
    /// 행행을 추가함
    /// </summary>
    /// <param name="col">속성</param>
    public void Subscribe(int idx, RuneItem col)
    {
        // Dictionary.Add throws on a duplicate Id, so the load stops at the second row with that
        // Id.
        mAllContainer.Add(idx, col);
    }
#endregion
    /// <summary>
    /// 해당 인덱스 정보
    /// </summary>
    public RuneItem GetData(int setIdx)
    {
        try
        {
            // A missing Id is caught, reported at level 2, and turned into null.
            return mAllContainer[setIdx];
        }
        catch
        {
            var errMsg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", this.GetType().Name, setIdx);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, errMsg, 2);
            return null;
        }
    }

    /// <summary>
    /// This performs the same filtering as FindsByRuneGroup: it keeps the rows whose RuneGroup
    /// equals the argument and sorts them.
    /// </summary>
    public List<RuneItem> FindCompaintByKindOfEnemy(int kindidx) {
        sorted_list.Clear();
        foreach(RuneItem rg in mAllContainer.Values) {
            if(rg.RuneGroup == kindidx) {
                sorted_list.Add(rg);
            }
        }            
        // Sorting by Id gives a stable result despite the dictionary's undefined order. For
        // example, ids 7, 3 and 5 come back as 3, 5, 7. An unmatched group gives an empty list.
        sorted_list.Sort((x,y) => x.Id.CompareTo(y.Id));
        return sorted_list;
    }        

    public List<RuneItem> GRoleList(int rune_group) => FindsByRuneGroup(rune_group);
    public List<RuneItem> FindsByRuneGroup(int rune_group) {

        sorted_list.Clear();
        foreach(RuneItem rg in mAllContainer.Values) {
            if(rg.RuneGroup == rune_group) {
                sorted_list.Add(rg);
            }
        }            
        sorted_list.Sort((x,y) => x.Id.CompareTo(y.Id));
        return sorted_list;
    }

    /// <summary>
    /// 테이블 컨테이너를 얻는다 
    /// </summary>
    public Dictionary<int, RuneItem> GetTableContainer() {
		// The live dictionary is returned, not a copy.
		return mAllContainer;
	}

    #endregion
}
