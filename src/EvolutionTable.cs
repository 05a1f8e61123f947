/*
 * Singleton table of EvolutionStage records keyed by id. The static Load creates one entry per
 * record of the "[Table]" section through the factory, has it read the record, and passes it to
 * Subscribe. Stages can be found by id or by element and level. Clear must run before a reload,
 * because Subscribe rejects ids that are already present.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class EvolutionTable : Singleton<EvolutionTable>, IClearable
{
    private                   Dictionary<int, EvolutionStage> records = new Dictionary<int, EvolutionStage>();

    private EvolutionTable()
    {
    }

	/// <summary>
	/// Returns true whether or not the section was found.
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
        EvolutionStage stage = listener as EvolutionStage;
        if (null     != stage) { Subscribe(stage.Id, stage); }
    }

	public void Subscribe(int                                                 id,
                                  EvolutionStage                                 stage)
    {
        records.Add(id, stage);
    }

	/// <summary>
	/// A missing id is caught and reported with the type name and id, then null is returned, so
	/// callers must check for null.
	/// </summary>
	public EvolutionStage Get(int                                             id)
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
	
	/// <summary>
	/// Scans every stored stage and returns the first whose Element equals element and whose Chance
	/// equals level. With several matches, the dictionary's enumeration order decides which one is
	/// returned. If nothing matches, it reports the element and level and returns null.
	/// </summary>
	public EvolutionStage Get(ElementType                     element, int level)
    {
        Dictionary<int, EvolutionStage>.ValueCollection.Enumerator enumerator = records.Values.GetEnumerator();
        EvolutionStage stage                           = null;
        while (enumerator.MoveNext())
        {
            stage = enumerator.Current;
            if (stage.Element == element && stage.Chance == level)
            {
                return stage;
            }
        }

        string             message = string.Format("{0} 테이블에 없는 속성 : {1}, 단계 : {2}입니다", GetType().Name, element, level);
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
        return null;
    }

	/// <summary>
	/// Returns the live dictionary, so any change made through it alters the table.
	/// </summary>
	public Dictionary<int, EvolutionStage> GetAll()
	{
		return records;
	}    
}
