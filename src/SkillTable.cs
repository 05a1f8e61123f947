/*
 * Singleton table of BattleTable rows keyed by Id. LoadRows turns each record of the "[Table]"
 * section into a row through the factory and OnEvent, then stores it with Subscribe. GetData reads
 * one row by Id, and Clear empties the table before a reload.
 */
using System.Collections.Generic;
using System;
using Spine;
using PELRINEX.Libs;

public class SkillTable : Singleton<SkillTable>, IClearable 
{
    /// <summary>
    /// The dictionary is public, so code outside this class can add or remove rows without going
    /// through Subscribe.
    /// </summary>
    public Dictionary<int, BattleTable> Rows = new Dictionary<int, BattleTable>();        

    SkillTable() { }

    public static bool LoadRows(TableReader reader, IClearable table, AssetLoader.TableFactory factory) {
        // Records are read only when the reader reports "[Table]", and the result is true either
        // way.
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
        Rows.Clear();
    }
    #region interface IClearable

    #region 생성 및 셋팅
    /// <summary>
    /// 컬럼을 추가
    /// </summary>
    public void Subscribe(IBattleEventListener col) 
    {
        // Rows that are not BattleTable are ignored.
        var colum = col as BattleTable;
        if(colum != null)
        {
            Subscribe(colum.Id, colum);
        }
    }
    /// <summary>
    /// 행행을 추가함
    /// </summary>
    /// <param name="col">속성</param>
    public void Subscribe(int idx, BattleTable col)
    {
        // A duplicate Id makes Dictionary.Add throw, which ends the load at that row.
        Rows.Add(idx, col);
    }
    #endregion
    /// <summary>
    /// 해당 인덱스 정보
    /// </summary>
    public BattleTable GetData(int setIdx)
    {
        try
        {
            // A missing Id is caught and reported at level 1, unlike the level 2 used by the other
            // tables, and null is returned.
            return Rows[setIdx];
        }
        catch
        {
            var errMsg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", this.GetType().Name, setIdx);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, errMsg, 1);
            return null;
        }
    }

    /// <summary>
    /// 테이블 컨테이너를 얻는다 
    /// </summary>
    public Dictionary<int, BattleTable> GetTableContainer() {
        // This returns the same live dictionary as Rows.
        return Rows;
    }
    #endregion

}
