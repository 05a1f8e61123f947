/*
 * Stores ItemRow records by Id. The static Load reads every row after the "[Table]" marker, builds
 * each record with the factory, fills it from the row and subscribes it to the given table.
 * Subscribe ignores anything that is not an ItemRow.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class StageTable : Singleton<StageTable>, IClearable
{
    Dictionary<int, ItemRow> entries = new Dictionary<int, ItemRow>();

    #region 생성

    StageTable()
    {
    }
    
    #endregion
    
    #region 로드

    /// <summary>
    ///     파일로드
    /// </summary>
    /// <param name="reader">xml 파일</param>
    /// <param name="table">_mtbl</param>
    /// <param name="factory">인스턴스 생성 방법</param>
    public static bool Load(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        if (reader.Seek("[Table]"))
        {
            foreach (TableReader.IRecordReader row in reader)
            {
                IBattleEventListener record = factory();
                record.OnEvent(row);

                table.Subscribe(record);
            }
        }

        // Returns true even when the marker is missing and no rows were loaded.
        return true;
    }

    public void Clear()
    {
        entries.Clear();
    }

    public void Subscribe(IBattleEventListener listener)
    {
        ItemRow instance = listener as ItemRow;
        if (instance != null)
        {
            AddEntry(instance.Id, instance);
        }
    }

    public void AddEntry(int id, ItemRow entry)
    {
        // Dictionary.Add throws on a duplicate Id.
        entries.Add(id, entry);
    }

    /// <summary>
    ///     데이터테이블에서 인덱스로 열을 호출한다.
    /// </summary>
    public ItemRow GetEntry(int index)
    {
        try
        {
            // An unknown index throws. The catch reports it as a table index error and returns
            // null.
            return entries[index];
        }
        catch
        {
            var message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            return null;
        }
    }

    public Dictionary<int, ItemRow> GetAll()
    {
        // Returns the live dictionary, not a copy.
        return entries;
    }

    #endregion
}
