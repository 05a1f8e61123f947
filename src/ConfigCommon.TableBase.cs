/*
 * Loads rows from a table reader into singleton lookup tables keyed by an int taken from each
 * record. GameData and TalkTable2 follow the same path. The static Load builds one listener per
 * row through the factory and fills it from that row with OnEvent. It then passes the listener to
 * the target table's Subscribe, which keeps only records of the table's own type and stores each
 * through Add. GetRow reports a missing key instead of throwing. Clear empties a table so it can
 * be loaded again.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class GameData : Singleton<GameData>, IClearable
{
    /// <summary>
    /// Keyed by each record's Slot, so two rows with the same Slot cannot coexist.
    /// </summary>
    private Dictionary<int, TextRecord> records;
    private GameData()
    {
        records = new Dictionary<int, TextRecord>();
    }

    /// <summary>
    /// Always returns true, even when the "[Table]" section is absent and nothing is loaded. An
    /// exception thrown by Add on a duplicate key is not caught here.
    /// </summary>
    public static bool Load(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        if (reader.SeekSection("[Table]"))
        {
            foreach (TableReader.IRecordReader st in reader)
            {
                IBattleEventListener tableFile = factory();
                tableFile.OnEvent(st);
                // The listener is filled before Subscribe runs, because Subscribe reads its key
                // field.
                table.Subscribe(tableFile);
            }
        }
        return true;
    }

    public void Clear()
    {
        // Without this, loading the same rows again would throw in Add on the first repeated key.
        records.Clear();
    }

    //Data Manage
    public void Subscribe(IBattleEventListener listener)
    {
        // Listeners of any other type are silently dropped.
        if (listener is TextRecord dataBase)
            Add(dataBase.Slot, dataBase);
    }

    public void Add(int id, TextRecord record)
    {
        // Dictionary.Add throws on an existing key rather than overwriting it.
        records.Add(id, record);
    }

    public TextRecord GetRow(int index)
    {
        // Any lookup failure, such as a missing key, lands in the catch. It is reported with the
        // table's type name and the index, and the caller gets null.
        try
        {
            return records[index];
        }
        catch
        {
            string str_Error = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, str_Error, 2);
            return null;
        }
    }

    public Dictionary<int, TextRecord> GetAll()
    {
        // Returns the live dictionary, so changes made by a caller alter the table itself.
        return records;
    }
}

public class TalkTable2 : Singleton<TalkTable2>, IClearable
{
    private Dictionary<int, BattleTalkRecord> records;
    private TalkTable2()
    {
        records = new Dictionary<int, BattleTalkRecord>();
    }

    public static bool Load(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        if (reader.SeekSection("[Table]"))
        {
            foreach (TableReader.IRecordReader st in reader)
            {
                IBattleEventListener tableFile = factory();
                tableFile.OnEvent(st);
                table.Subscribe(tableFile);
            }
        }
        return true;
    }

    public void Clear()
    {
        records.Clear();
    }

    //Data Manage
    public void Subscribe(IBattleEventListener listener)
    {
        // Keyed by Id, whereas GameData is keyed by Slot.
        if (listener is BattleTalkRecord dataBase)
            Add(dataBase.Id, dataBase);
    }

    public void Add(int index, BattleTalkRecord data)
    {
        records.Add(index, data);
    }

    public BattleTalkRecord GetRow(int index)
    {
        try
        {
            return records[index];
        }
        catch
        {
            string str_Error = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, str_Error, 2);
            return null;
        }
    }

    public Dictionary<int, BattleTalkRecord> GetAll()
    {
        return records;
    }
}
