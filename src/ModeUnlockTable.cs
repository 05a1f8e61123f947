/*
 * Keeps mode unlock rows in a singleton dictionary keyed by Id, loaded by LoadRows through
 * Subscribe and Add. Rows are found either by id with Get, or by a ContentShortcut with
 * GetByItemType, which scans every row. Both lookups report a miss under the TableIndex category
 * and return null.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class ModeUnlockTable : Singleton<ModeUnlockTable>, IClearable
{
    Dictionary<int, ModeUnlockRow> rows = new Dictionary<int, ModeUnlockRow>();

    ModeUnlockTable()
    {

    }

    public static bool LoadRows(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        // A missing section loads nothing, yet true is returned.
        if (reader.FindSection("[Table]") == true)
        {
            foreach (TableReader.IRecordReader record in reader)
            {
                var row = factory.Invoke();
                row.OnEvent(record);
                table.Subscribe(row);
            }
        }

        return true;
    }

    public void Clear()
    {
        rows.Clear();
    }

    public void Subscribe(IBattleEventListener listener)
    {
        ModeUnlockRow row = listener as ModeUnlockRow;
        if (row != null)
        {
            Add(row.Id, row);
        }
    }

    public void Add(int id, ModeUnlockRow row)
    {
        // A duplicate Id makes Dictionary.Add throw and stops the load.
        rows.Add(id, row);
    }

    public ModeUnlockRow Get(int index)
    {
        try
        {
            return rows[index];
        }
        catch
        {
            // An unknown id is reported, and null follows.
            string ErrorContent = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, ErrorContent, 2);
        }

        return null;
    }

    public ModeUnlockRow GetByItemType(ContentShortcut shortcut)
    {
        // Linear scan in dictionary order: the first row whose Data equals the shortcut wins, and
        // later matches are never seen.
        foreach (ModeUnlockRow row in rows.Values)
        {
            if (row.Data == shortcut)
            {
                return row;
            }
        }

        // Reached only when no row matched; the message carries the shortcut's type name and its
        // value.
        string ErrorContent = string.Format("{0} 테이블에 없는 아이템 타입 {1}, 아이템 인덱스 {2}입니다", GetType().Name, shortcut.GetType().Name, shortcut);
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, ErrorContent, 2);
        return null;
    }

    public Dictionary<int, ModeUnlockRow> AllRows()
    {
        // Returns the live dictionary.
        return rows;
    }
}
