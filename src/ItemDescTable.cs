/*
 * Holds upgrade descriptions keyed by index. The static Load reads each record of the "[Table]"
 * section into a factory-made entry and passes it to the target table's Subscribe. Lookups of
 * unknown indexes report an error and return null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class ItemDescTable : Singleton<ItemDescTable>, IClearable
{
	private Dictionary<int, UpgradeDescription> descriptions = new();

	private ItemDescTable()
	{
	}

	public static bool Load(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader record in reader)
			{
				IBattleEventListener entry = factory();
				entry.OnEvent(record);
				table.Subscribe(entry);
			}
		}
		// Returns true even when the section is absent and nothing loads.
		return true;
	}

	public void Clear()
	{
		descriptions.Clear();
	}

	public void Subscribe(IBattleEventListener listener)
	{
		var description = listener as UpgradeDescription;
		// Listeners of any other type are ignored.
		if (description != null)
		{
			AddEntry(description.Index, description);
		}
	}

	public void AddEntry(int index, UpgradeDescription description)
	{
		// Dictionary.Add throws on a duplicate index.
		descriptions.Add(index, description);
	}

	public UpgradeDescription Get(int index) => GetDescription(index);
	public UpgradeDescription GetData(int index) => GetDescription(index);

	public UpgradeDescription GetDescription(int index)
	{
		try
		{
			// A missing key throws here and is handled below.
			return descriptions[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	/// <summary>
	/// 아이템 테이블
	/// </summary>
	public Dictionary<int, UpgradeDescription> GetTable()
	{
		// Returns the live dictionary, so changes by callers affect every lookup.
		return descriptions;
	}
}
