/*
 * Keeps OperateSkill rows keyed by Id in a shared instance, filled by Load from the "[Table]"
 * section, where each factory-made record reads its row through OnEvent and is then passed to
 * Subscribe.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;

public class OperateSkillTable : Singleton<OperateSkillTable>, IClearable
{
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
		// Records of any other type are skipped without a report.
		var table = record as OperateSkill;
		if (table != null)
		{
			this.Add(table.Id, table);
		}
	}

	public void Add(int id, OperateSkill skill)
	{
		this.records.Add(id, skill);
	}

	public OperateSkill Get(int id)
	{
		try
		{
			// On a missing id the thrown exception is caught, reported as a TableIndex error with
			// this type's name and the id, and null is returned.
			return this.records[id];
		}
		catch
		{
			string arg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", base.GetType().Name, id);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, arg, 2);
		}
		return null;
	}

	public Dictionary<int, OperateSkill> GetAll()
	{
		return this.records;
	}

	private OperateSkillTable()
	{
	}

	private Dictionary<int, OperateSkill> records = new Dictionary<int, OperateSkill>();
}
