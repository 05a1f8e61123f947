/*
 * Keeps challenge stage rows in a singleton dictionary keyed by Id, filled by LoadRows through
 * Subscribe and Add as each "[Table]" record is read. Get returns a row or reports a missing id
 * and returns null. GetSortedByKind filters the rows by rarity into one shared list that it reuses
 * on every call.
 */
using System.Collections.Generic;
using PELRINEX.Libs;

public class ChallengeStageTable : Singleton<ChallengeStageTable>, IClearable
{
    Dictionary<int, ChallengeStageData> rows = new Dictionary<int, ChallengeStageData>();

    List<ChallengeStageData> sortedRows = new List<ChallengeStageData>();

    ChallengeStageTable()
    {

    }

    public static bool LoadRows(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        // If the section is not found, nothing is loaded, yet true is still returned.
        if (reader.FindSection("[Table]") == true)
        {
            foreach (TableReader.IRecordReader record in reader)
            {
                var row = factory.Invoke();
                row.OnEvent(record);
                table.Subscribe(row);
            }
        }

        return true;
    }

    public void Clear()
    {
        rows.Clear();
    }

    public void Subscribe(IBattleEventListener listener)
    {
        // Listeners that are not ChallengeStageData are silently ignored.
        ChallengeStageData row = listener as ChallengeStageData;
        if (row != null)
        {
            Add(row.Id, row);
        }
    }

    public void Add(int id, ChallengeStageData row)
    {
        // A repeated Id makes Dictionary.Add throw.
        rows.Add(id, row);
    }

    /// <summary>
    /// Alias of Get with the same error reporting.
    /// </summary>
    public ChallengeStageData GetData(int index) => Get(index);
    public ChallengeStageData Get(int index)
    {
        try
        {
            return rows[index];
        }
        catch
        {
            // An unknown id is reported under the TableIndex category, and null is returned below.
            string ErrorContent = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, index);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, ErrorContent, 2);
        }

        return null;
    }

    public List<ChallengeStageData> GetSortedByKind(CreatureRarity rarity)
    {
        // The same list instance is cleared and refilled on every call, so a list returned earlier
        // changes when this method runs again.
        sortedRows.Clear();

        ChallengeStageData current = null;
        foreach (ChallengeStageData row in rows.Values)
        {
            current = row;

            if (current.Kind == rarity)
            {
                sortedRows.Add(current);
            }
        }

        // Dictionary order is not relied on: matches are ordered by ascending Id, so ids 7, 3, 5
        // come back as 3, 5, 7.
        sortedRows.Sort((x, y) => x.Id.CompareTo(y.Id));

        return sortedRows;
    }

    public Dictionary<int, ChallengeStageData> AllRows()
    {
        // Hands out the table's own dictionary.
        return rows;
    }
}
