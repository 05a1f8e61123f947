/*
 * Keeps BundleRecord rows in a singleton dictionary keyed by Id. The static loader walks the
 * "[Table]" section and, for each row, creates an object with the factory, fills it with OnEvent
 * and hands it to Subscribe, which accepts only BundleRecord.
 */
using System;
using System.Collections.Generic;
public class QuinaryTable : Singleton<QuinaryTable>, IClearable
{
	private Dictionary<int, BundleRecord> records = new System.Collections.Generic.Dictionary<int, BundleRecord>();

	private QuinaryTable()
	{
	}

	public static bool LoadFromReader(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
	{
		if (reader.MoveToSection("[Table]"))
		{
			foreach (TableReader.IRecordReader current in reader)
			{
				IBattleEventListener record = factory();
				record.OnEvent(current);
				table.Subscribe(record);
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
		if (listener is BundleRecord bundle)
		{
			Add(bundle.Id, bundle);
		}
	}

	/// <summary>
	/// A duplicate id makes Dictionary.Add throw, which aborts the rest of a load unless Clear ran
	/// first.
	/// </summary>
	public void Add(int id, BundleRecord bundle)
	{
		records.Add(id, bundle);
	}

	/// <summary>
	/// On a missing key, the failure goes to ErrorProcessManager under TableIndex and null is
	/// returned instead of an exception.
	/// </summary>
	public BundleRecord Get(int index)
	{
		try
		{
			return records[index];
		}
		catch
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
			return null;
		}
	}

	/// <summary>
	/// The returned dictionary is the table's own storage, not a copy.
	/// </summary>
	public Dictionary<int, BundleRecord> GetAll()
	{
		return records;
	}
}
