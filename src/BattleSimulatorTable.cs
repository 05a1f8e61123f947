/*
 * Singleton table of BattleSimulatorData records keyed by index. LoadTable walks each record under
 * the "[Table]" section, has the factory build a listener, lets it read the record through
 * OnEvent, then hands it to the table's Subscribe, which stores only listeners that are
 * BattleSimulatorData, under their own Index. Get returns null and reports an error for a missing
 * index.
 */
using PELRINEX.Libs;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleSimulatorTable : Singleton<BattleSimulatorTable>, IClearable
{
    public Dictionary<int, BattleSimulatorData> Records = new Dictionary<int, BattleSimulatorData>();

    private BattleSimulatorTable()
    {
    }

    public static bool LoadTable(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        if (reader.FindSection("[Table]"))
        {
            foreach (TableReader.IRecordReader record in reader)
            {
                IBattleEventListener listener = factory();

                listener.OnEvent(record);

                table.Subscribe(listener);
            }
        }

        // Returns true even when the section is absent, leaving the table empty.
        return true;
    }

    public void Clear()
    {
        Records.Clear();
    }

    public void Subscribe(IBattleEventListener listener)
    {
        BattleSimulatorData data;

        data = listener as BattleSimulatorData;

        if (data != null)
        {
            Add(data.Index, data);
        }
    }

    public void Add(int index, BattleSimulatorData data)
    {
        // Dictionary.Add throws on a duplicate index, so two records sharing an Index stop loading
        // at the second one.
        Records.Add(index, data);
    }

    public BattleSimulatorData Get(int index)
    {
        try
        {
            return Records[index];
        }
        catch
        {
            string str;

            str = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);

            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, str, 1);

            return null;
        }
    }

    public Dictionary<int, BattleSimulatorData> GetAll()
    {
        // Hands out the live dictionary itself, so a caller's changes alter the table.
        return Records;
    }
}
