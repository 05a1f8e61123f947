/*
 * Holds AncientGodStageData rows keyed by Id in one shared instance; Load fills it from the
 * "[Table]" section, Get looks a row up and reports misses, and GetByKind filters rows into a
 * reused list.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;

public class AncientGodStageTable : Singleton<AncientGodStageTable>, IClearable
{
	/// <summary>
	/// Each factory-made record runs OnEvent before Subscribe, so its Id is already read when it
	/// becomes the key; a missing section adds nothing, and true is returned in every case.
	/// </summary>
	public static bool Load(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader recordReader in reader)
			{
				IBattleEventListener record = factory();
				record.OnEvent(recordReader);
				table.Subscribe(record);
			}
		}
		return true;
	}

	public void Clear()
	{
		this.records.Clear();
	}

	public void Subscribe(IBattleEventListener record)
	{
		var table =  (record as AncientGodStageData);
		if (table != null)
		{
			this.Add(table.Id, table);
		}
	}

	public void Add(int id, AncientGodStageData data)
	{
		this.records.Add(id, data);
	}

	public AncientGodStageData GetData(int id) => Get(id);
	public AncientGodStageData Get(int id)
	{
		try
		{
			// A missing id makes the indexer throw; the catch reports a TableIndex error naming
			// this type and the id, and the caller gets null.
			return this.records[id];
		}
		catch
		{
			string arg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", base.GetType().Name, id);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, arg, 2);
		}
		return null;
	}

	public List<AncientGodStageData> GetByKind(MonsterKind kind)
	{
		Dictionary<int, AncientGodStageData>.ValueCollection.Enumerator enumerator = this.records.Values.GetEnumerator();
		// The same list is cleared and returned on every call, so a list kept by a caller changes
		// on the next call; matches are sorted by ascending Id.
		this.filtered.Clear();
		AncientGodStageData data = null;
		while (enumerator.MoveNext())
		{
			data = enumerator.Current;
			if (data.Kind == kind)
			{
				this.filtered.Add(data);
			}
		}
		this.filtered.Sort((AncientGodStageData x, AncientGodStageData y) => x.Id.CompareTo(y.Id));
		return this.filtered;
	}

	public Dictionary<int, AncientGodStageData> GetAll()
	{
		return this.records;
	}

	private AncientGodStageTable()
	{
	}

	private Dictionary<int, AncientGodStageData> records = new Dictionary<int, AncientGodStageData>();

	private List<AncientGodStageData> filtered = new List<AncientGodStageData>();
}
