/*
 * Singleton table that holds cost rows keyed by Id. LoadRows feeds each table record through a
 * factory row, its OnEvent and Subscribe. Rows are then read by Id through GetData or by type and
 * rarity through FindByType. A missing row is reported and gives null.
 */
using System.Collections.Generic;
using System;
using Spine;
using PELRINEX.Libs;

public class CardStackCostManager : Singleton<CardStackCostManager>, IClearable
{    
    Dictionary<int, CardStackCost> mAllContainer = new Dictionary<int, CardStackCost>();

    CardStackCostManager() {}

    public static bool LoadRows(TableReader reader, IClearable table, AssetLoader.TableFactory factory) {
        // Records are read only when the reader reports the "[Table]" section. The method returns
        // true whether or not any rows were loaded.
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
        // Rows of any other type are ignored silently.
        var colum = col as CardStackCost;
        if(colum != null)
        {
            Subscribe(colum.Id, colum);
        }
    }
    /// <summary>
    /// 행행을 추가함
    /// </summary>
    /// <param name="col">속성</param>
    public void Subscribe(int idx, CardStackCost col)
    {
        // Dictionary.Add throws on a duplicate Id, so two rows sharing an Id stop the load at the
        // second one.
        mAllContainer.Add(idx, col);
    }
    #endregion
    /// <summary>
    /// 해당 인덱스 정보
    /// </summary>
    public CardStackCost GetData(int setIdx)
    {
        try
        {
            // A missing key throws KeyNotFoundException, which is caught below, reported at level
            // 2 and turned into null.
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
    /// 타입과 등급으로 검색한다
    /// </summary>        
    public CardStackCost GetCost(ConsumeItemType ctype, ItemRarity rarity) => FindByType(ctype, rarity);
    public CardStackCost FindByType(ConsumeItemType ctype, ItemRarity rarity) {
        // This is a linear scan that returns the first row matching both type and rarity. If
        // several rows match, which one is returned depends on the dictionary's enumeration order,
        // which is not defined.
        foreach(CardStackCost mapdata in mAllContainer.Values) {
            if(mapdata.ConsumeType == ctype && mapdata.Rarity == rarity) {
                return mapdata;
            }
        }
        string errMsg = string.Format("{0} 테이블에 없는 타입 {1} : {2} 입니다", this.GetType().Name, rarity.GetType().Name, rarity);
        ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, errMsg, 2);
        return null;
    }


    /// <summary>
    /// 테이블 컨테이너를 얻는다 
    /// </summary>
    public Dictionary<int, CardStackCost> GetTableContainer() {
		// The live dictionary is returned, so changes made by callers change the table itself.
		return mAllContainer;
	}

    #endregion
}
