/*
 * A singleton table of TimerInfo rows keyed by Id. The static LoadTable walks the [Table] section
 * of a TableReader, builds one object per record through the factory, lets it read the record via
 * OnEvent, and passes it to Subscribe, which keeps only TimerInfo rows. Rows are found by Id
 * through GetRow, or by UnlockContent2 value through a linear FindRowByType scan; both report a
 * missing entry and return null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTable4 : Singleton<ItemTable4>, IClearable
{
    private Dictionary<int, TimerInfo> rowMap = new Dictionary<int, TimerInfo>();

    private ItemTable4()
    {
    }

    public static bool LoadTable(TableReader iniData, IClearable tableData, AssetLoader.TableFactory dataCreate)
    {
        // A missing section is not treated as a failure: the method returns true with no rows
        // added, just as it does after a full load.
        if (!iniData.SeekSection("[Table]"))
        {
            return true;
        }

        foreach (TableReader.IRecordReader key in iniData)
        {
            IBattleEventListener data = dataCreate();
            data.OnEvent(key);
            tableData.Subscribe(data);
        }

        return true;
    }

    public void Clear()
    {
        rowMap.Clear();
    }

    public void Subscribe(IBattleEventListener data)
    {
        TimerInfo characterPlayTableData = data as TimerInfo;
        // Objects that are not TimerInfo are dropped without any report.
        if (characterPlayTableData != null)
        {
            AddRow(characterPlayTableData.Id, characterPlayTableData);
        }
    }

    public void AddRow(int index, TimerInfo data)
    {
        // Dictionary.Add throws on a repeated Id, so a duplicate key in the data ends the load
        // with an exception.
        rowMap.Add(index, data);
    }

    public TimerInfo GetRow(int index)
    {
        TimerInfo ss = null;
        try
        {
            // A missing key throws KeyNotFoundException, which is caught and reported, and the
            // method returns null.
            ss = rowMap[index];
        }
        catch
        {
            string msg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", this.GetType().Name, index);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
        }
        return ss;
    }

    public TimerInfo FindRowByType(UnlockContent2 contentType)
    {
        var enumerator = rowMap.Values.GetEnumerator();
        TimerInfo table = null;
        while (enumerator.MoveNext())
        {
            table = enumerator.Current;
            // When several rows share a Map value, the first one in dictionary enumeration order
            // wins.
            if (table.Map == contentType)
            {
                return table;
            }
        }

        string msg = string.Format("{0} 테이블에 없는 아이템 타입 {1}, 아이템 인덱스 {2}입니다", this.GetType().Name, contentType.GetType().Name, contentType);
        ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
        return null;
    }

    public Dictionary<int, TimerInfo> GetRows()
    {
        // Returns the live dictionary, so changes made by callers change the table.
        return rowMap;
    }
}
