/*
 * Singleton table of SkillData keyed by Index rather than Id, loaded from the "[Table]" section
 * through the factory and Subscribe. Five alias getters all forward to GetRecord.
 */
using System;
using System.Collections.Generic;

public class SkillTable3 : Singleton<SkillTable3>, IClearable
{
	private Dictionary<Int32, SkillData> records = new Dictionary<Int32, SkillData>();

	private SkillTable3()
	{
	}
	
	public static bool LoadTable(TableReader tableReader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (tableReader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader row in tableReader)
			{
				IBattleEventListener c = factory.Invoke();
				c.OnEvent(row);
				table.Subscribe(c);
			}
		}

		return true;
	}

	public void Clear()
	{
		records.Clear();
	}

	public void Subscribe(IBattleEventListener listener)
	{
		SkillData d = listener as SkillData;
		if (d != null)
		{
			// The key is SkillData.Index; a second row with the same Index makes Dictionary.Add
			// throw.
			AddRecord(d.Index, d);
		}
	}
	
	public void AddRecord(Int32 index, SkillData DT_RuneSubAbilty)
	{
		records.Add(index, DT_RuneSubAbilty);
	}
	
	public SkillData GetData(Int32 index) => GetRecord(index);
	public SkillData Get(Int32 index) => GetRecord(index);
	public SkillData GetRow(Int32 index) => GetRecord(index);
	public SkillData GetSkill(Int32 index) => GetRecord(index);
	public SkillData Find(Int32 index) => GetRecord(index);
	public SkillData GetRecord(Int32 index)
	{
		// A missing index throws inside the try block. The exception is caught and reported
		// through ErrorProcessManager with the class name and index, and the method returns null.
		try
		{
			return records[index];
		}
		catch
		{
			String msg = String.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
		}

		return null;
	}

	public Dictionary<int, SkillData> GetAll()
	{
		// Returns the live dictionary, so callers' changes alter the table.
		return records;
	}
}
