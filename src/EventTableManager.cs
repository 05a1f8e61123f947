/*
 * Fills a dictionary of EventTable rows keyed by Index: Load walks each record of the "[Table]"
 * section, lets a factory-made listener parse it through OnEvent, and hands it to Subscribe. Get
 * looks one row up, and the two Find methods scan every row by group, or by kind and group.
 */
using System;
using System.Collections.Generic;
using PELRINEX;
using UnityEngine;

/// <summary>
/// item_option.csv
/// 장비 아이템 정보
/// </summary>
public class EventTableManager : Singleton<EventTableManager>, IClearable
{
	// 장비 아이템 옵션 정보
	private List<EventTable> resultList;
	/// <summary>
	/// Add throws if two rows share an Index.
	/// </summary>
	private Dictionary<int,EventTable> tableDict;

	private EventTableManager()
	{
		tableDict = new Dictionary<int, EventTable>();
		resultList = new List<EventTable>();
	}

	public static bool Load(TableReader reader,IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.FindSection("[Table]"))
		{
			foreach (TableReader.IRecordReader record in reader)
			{
				IBattleEventListener item = factory();

				item.OnEvent(record);
				table.Subscribe(item);
			}
		}

		// Returns true even when the section is missing and nothing loads.
		return true;
	}

	public void Clear()
	{
		tableDict.Clear();
	}

	public void Subscribe(IBattleEventListener listener)
	{
		// Listeners that are not EventTable are ignored.
		EventTable data = listener as EventTable;
		if (data != null)
		{
			Add(data.Index, data);
		}
	}

	public void Add(int key, EventTable data)
	{
		tableDict.Add(key, data);
	}

	public EventTable Get(int index)
	{
        try
        {
            return tableDict[index];
        }
        catch
        {
            string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
            // After reporting, Get returns null, so callers must check.
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
        }

		return null;
	}

	public List<EventTable> FindByGroup(int group)
	{
		// Both Find methods return this same list, so the next call overwrites earlier results.
		resultList.Clear();

		EventTable data = null;
		foreach (var value in tableDict.Values)
		{
			data = (value as EventTable);

			if (data.Group == group)
			{
				resultList.Add(data);
			}
		}

		return resultList;
	}

	public List<EventTable> FindByKindAndGroup(int kind, int group)
	{
		resultList.Clear();

		EventTable data = null;
		foreach (var value in tableDict.Values)
		{
			data = (value as EventTable);

			if (data.Kind == kind && data.Group == group)
			{
				resultList.Add(data);
			}
		}

		return resultList;
	}

	public Dictionary<int, EventTable> GetAll()
	{
		return tableDict;
	}
}
