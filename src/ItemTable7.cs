/*
 * Stores RuneOption records in a dictionary keyed by Id and looks them up by that Id. Load walks
 * the rows after the "[Table]" marker. For each row it builds a record with the factory, fills it
 * from the row and passes it to the given table's Subscribe, which adds it only if it is a
 * RuneOption.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class ItemTable7 : Singleton<ItemTable7>, IClearable
{
    Dictionary<int, RuneOption> entries = new Dictionary<int, RuneOption>();

    #region 생성

    ItemTable7()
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
        RuneOption instance = listener as RuneOption;
        if (instance != null)
        {
            AddEntry(instance.Id, instance);
        }
    }

    public void AddEntry(int id, RuneOption entry)
    {
        // Dictionary.Add throws when the Id is already present.
        entries.Add(id, entry);
    }

    /// <summary>
    ///     데이터테이블에서 인덱스로 열을 호출한다.
    /// </summary>
    public RuneOption GetEntry(int index)
    {
        try
        {
            // A missing key throws. The catch reports it as a table index error and returns null
            // instead.
            return entries[index];
        }
        catch
        {
            var message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            return null;
        }
    }

    public Dictionary<int, RuneOption> GetAll()
    {
        // Returns the dictionary itself, so changes made by callers change the table.
        return entries;
    }

    #endregion
}
