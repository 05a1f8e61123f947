/*
 * Keeps ClassLevelTable rows in a singleton dictionary keyed by each row's Index field, not an Id.
 * LoadRows reads every "[Table]" record into a factory-made row and routes it through Subscribe to
 * Add. Get and its alias GetData return a row, or report a missing index and return null.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class ElementTable : Singleton<ElementTable>, IClearable
{
    Dictionary<int, ClassLevelTable> rows = new Dictionary<int, ClassLevelTable>();

    ElementTable()
    {

    }

    public static bool LoadRows(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        // A missing section leaves the table empty, but the method still returns true.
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
        // Any other listener type is dropped without notice.
        ClassLevelTable row = listener as ClassLevelTable;
        if (row != null)
        {
            Add(row.Index, row);
        }
    }

    public void Add(int id, ClassLevelTable row)
    {
        // A duplicate Index throws from Dictionary.Add.
        rows.Add(id, row);
    }

    public ClassLevelTable GetData(int index) => Get(index);
    public ClassLevelTable Get(int index)
    {
        try
        {
            return rows[index];
        }
        catch
        {
            // A failed lookup is reported under the TableIndex category, and the method then
            // returns null.
            string ErrorContent = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, ErrorContent, 2);
        }

        return null;
    }

    public Dictionary<int, ClassLevelTable> AllRows()
    {
        // Returns the live dictionary rather than a copy.
        return rows;
    }
}
