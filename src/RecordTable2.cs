/*
 * Keeps SlotRow rows keyed by id in one shared instance, filled by LoadRows from the records after
 * the [Table] section. Other row types passed to Subscribe are ignored. Clear empties the table;
 * without it, loading the same rows twice throws, because Dictionary.Add rejects a repeated id.
 */
using System.Collections.Generic;

public class RecordTable2 : Singleton<RecordTable2>, IClearable
{
    
    private RecordTable2() { }

    public static bool LoadRows(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        if (reader.SeekSection("[Table]"))
        {
            foreach (TableReader.IRecordReader tableElement in reader)
            {
                var record = factory();
                record.OnEvent(tableElement);
                table.Subscribe(record);
            }
        }
        
        return true;
    }

    private Dictionary<int, SlotRow> records = new Dictionary<int, SlotRow>();

    public void Clear()
    {
        records.Clear();  
    }

    // Add Index
    public void Subscribe(IBattleEventListener tableData)
    {
        var table = tableData as SlotRow;
        if(table != null)
        {
            Add(table.Id, table);
        }
    }

    public void Add(int index, SlotRow row)
    {
        records.Add(index, row);
    }


    // Get Index
    public SlotRow GetById(int ui)
    {
        // A missing id makes the indexer throw. The catch reports a table-index error naming the
        // type and the id, and the method then returns null.
        try
        {
            return records[ui];
        }
        catch
        {
            string msg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, ui);
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
        }
        return null;
    }
    
    public Dictionary<int, SlotRow> GetRecords()
    {
        return records;
    }
}
