/*
 * Singleton table of StatRow records keyed by id. The static Load walks the "[Table]" section,
 * builds one entry per record with the factory, lets the entry read the record, and passes it to
 * the table's Subscribe. Get then looks rows up by id, and Clear empties the table so it can be
 * loaded again.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class BuffEntry : Singleton<BuffEntry>, IClearable
{
    private                   Dictionary<int, StatRow> records = new Dictionary<int, StatRow>();

    private BuffEntry()
    {
    }

	/// <summary>
	/// Returns true even when the section is missing, in which case nothing is added.
	/// </summary>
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
        StatRow row = listener as StatRow;
        // Listeners that are not StatRow are skipped silently.
        if (null     != row) { Subscribe(row.Id, row); }
    }

	public void Subscribe(int                                                 id,
                                  StatRow                                 row)
    {
        // Dictionary.Add throws on a repeated id, so loading twice without Clear fails on the
        // first row.
        records.Add(id, row);
    }

	public StatRow Get(int                                             id)
    {
        try
        {
            // A missing id throws here; the catch reports it with the type name and id and returns
            // null.
            return records[id];
        }
        catch (System.Exception)
        {
            string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
	        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            
        }

        return null;
    }

	public Dictionary<int, StatRow> GetAll()
	{
		return records;
	}    
}
