/*
 * Holds item rows keyed by id in one shared instance. LoadRows walks the records after the [Table]
 * section, builds each one through the factory, lets it fill itself, and hands it to Subscribe,
 * which stores only ItemRecord rows. When a lookup finds nothing, it reports a table-index error
 * and returns null.
 */
using System.Collections.Generic;

public class ItemTable6 : Singleton<ItemTable6>, IClearable
{
    
    private ItemTable6() { }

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
        
        // True is returned even when the section is missing and nothing was loaded.
        return true;
    }

    private Dictionary<int, ItemRecord> records = new Dictionary<int, ItemRecord>();

    public void Clear()
    {
        records.Clear();  
    }

    // Add Index
    public void Subscribe(IBattleEventListener tableData)
    {
        var table = tableData as ItemRecord;
        if(table != null)
        {
            Add(table.Id, table);
        }
    }

    public void Add(int index, ItemRecord record)
    {
        // Dictionary.Add throws on a repeated id, and that exception propagates out of LoadRows.
        records.Add(index, record);
    }


    // Get Index
    public ItemRecord GetById(int ui)
    {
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
    
    public ItemRecord FindByItem(RewardType itemType, int itemIdx)
    {
        // This is a linear scan in dictionary enumeration order. The first row whose kind matches
        // and whose Amount equals itemIdx is returned.
        foreach (var table in records.Values)
        {
            if (table.Item == itemType && table.Amount == itemIdx)
            {
                return table;
            }
        }

        string msg = string.Format("{0} 테이블에 없는 아이템 타입 {1}, 아이템 인덱스 {2}입니다", GetType().Name, itemType.GetType().Name, itemIdx);
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
        
        return null;
    }
    
    public Dictionary<int, ItemRecord> GetRecords()
    {
        // The live dictionary is returned, so changes made by callers alter the table itself.
        return records;
    }
}
