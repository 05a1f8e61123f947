using System.Collections.Generic;

/// <summary>
/// The common body of the tables written anew here: rows keyed by their index, a missing index
/// reported as the project's tables do.
/// </summary>
public abstract class KeyedTable<TTable, TRow> : Singleton<TTable>, IClearable where TTable : class where TRow : class, IBattleEventListener
{
	protected Dictionary<int, TRow> records = new Dictionary<int, TRow>();

	protected abstract int KeyOf(TRow row);

	public void Clear()
	{
		records.Clear();
	}

	public void Subscribe(IBattleEventListener listener)
	{
		TRow row = listener as TRow;
		if (row != null)
		{
			records.Add(KeyOf(row), row);
		}
	}

	protected TRow Lookup(int id)
	{
		TRow row;
		if (!records.TryGetValue(id, out row))
		{
			string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 3);
		}
		return row;
	}
}
