/*
 * Singleton table of ItemRow2 records keyed by id. The static Load walks the "[Table]" section,
 * builds one entry per record with the factory, lets it parse the record, and passes it to
 * Subscribe. Get then looks rows up by id.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class ItemTable5 : Singleton<ItemTable5>, IClearable
{
    private                   Dictionary<int, ItemRow2> records = new Dictionary<int, ItemRow2>();

    private ItemTable5()
    {
    }

	public static bool Load(TableReader                                                  tableReader,
                                    IClearable                                                         table,
                                    AssetLoader.TableFactory                                 factory)
	{
		if (tableReader.FindSection("[Table]"))
		{
			foreach (TableReader.IRecordReader record in tableReader)
			{
				IBattleEventListener                                                   entry = factory();
                entry.OnEvent(record);
				table.Subscribe(entry);
			}
        }

        return true;
	}

    public void Clear()
    {
        records.Clear();
    }

	public void Subscribe(IBattleEventListener                                         listener)
    {
        // Listeners that are not ItemRow2 are ignored without an error.
        ItemRow2 row = listener as ItemRow2;
        if (null     != row) { Subscribe(row.Id, row); }
    }

	public void Subscribe(int                                                 id,
                                  ItemRow2                                 row)
    {
        // A duplicate id makes Dictionary.Add throw, so Clear has to run before loading again.
        records.Add(id, row);
    }

	/// <summary>
	/// On a missing id the exception is swallowed, an error naming the type and id is reported, and
	/// null is returned.
	/// </summary>
	public ItemRow2 Get(int                                             id)
    {
        try
        {
            return records[id];
        }
        catch (System.Exception)
        {
            string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
	        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            
        }

        return null;
    }
	
	public Dictionary<int, ItemRow2> GetAll()
	{
		return records;
	}    
}
