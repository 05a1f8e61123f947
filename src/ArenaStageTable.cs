/*
 * Keeps arena stage rows in a singleton dictionary keyed by Id. LoadRows reads each record of the
 * "[Table]" section into a row made by the factory, then passes it to the table's Subscribe.
 * Subscribe keeps only ArenaStageData rows and stores them through Add. Get looks a row up by id
 * and, for a missing id, reports an error and returns null.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class ArenaStageTable : Singleton<ArenaStageTable>, IClearable
{
    Dictionary<int, ArenaStageData> rows = new Dictionary<int, ArenaStageData>();

    ArenaStageTable()
    {

    }

    public static bool LoadRows(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        // If the section is not found, no rows are loaded, but the method still returns true.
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
        ArenaStageData row = listener as ArenaStageData;
        if (row != null)
        {
            Add(row.Id, row);
        }
    }

    public void Add(int id, ArenaStageData row)
    {
        // Dictionary.Add throws on a duplicate key, so two records with the same Id break the
        // load.
        rows.Add(id, row);
    }

    public ArenaStageData Get(int index)
    {
        try
        {
            return rows[index];
        }
        catch
        {
            // A failed lookup, such as an unknown id, is reported under the TableIndex category
            // with a message naming this table type and the id, and the caller gets null.
            string ErrorContent = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, ErrorContent, 2);
        }

        return null;
    }

    public Dictionary<int, ArenaStageData> AllRows()
    {
        // Returns the table's own dictionary, so changes made through it change the table.
        return rows;
    }
}
