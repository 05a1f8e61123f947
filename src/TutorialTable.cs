/*
 * A singleton table of StageInfoRow rows keyed by Id. The static LoadTable reads each record in
 * the [Table] section into a factory-made object, and Subscribe keeps those objects that are
 * StageInfoRow. Rows can be fetched by Id, or collected by TutorialGroup and sorted by ascending
 * Rank.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialTable : Singleton<TutorialTable>, IClearable
{
    private Dictionary<int, StageInfoRow> rowMap = new Dictionary<int, StageInfoRow>();
    private List<StageInfoRow> groupRows = new List<StageInfoRow>();

    private TutorialTable()
    {
    }

    public static bool LoadTable(TableReader iniData, IClearable tableData, AssetLoader.TableFactory dataCreate)
    {
        if (!iniData.SeekSection("[Table]"))
        {
            return true;
        }

        foreach (TableReader.IRecordReader key in iniData)
        {
            IBattleEventListener data = dataCreate();
            data.OnEvent(key);
            tableData.Subscribe(data);
        }

        return true;
    }

    public void Clear()
    {
        rowMap.Clear();
    }

    public void Subscribe(IBattleEventListener data)
    {
        StageInfoRow tutorialRow = data as StageInfoRow;
        if (tutorialRow != null)
        {
            AddRow(tutorialRow.Id, tutorialRow);
        }
    }

    public void AddRow(int index, StageInfoRow row)
    {
        // A repeated Id is reported and the later row is dropped, so the first row loaded for each
        // Id is the one kept.
        if (rowMap.ContainsKey(index))
        {
            string msg = string.Format("{0} 테이블에 같은 인덱스 {1}가 존재 합니다", this.GetType().Name, index);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
        }
        else
        {
            rowMap.Add(index, row);
        }
    }

    public StageInfoRow GetRow(int index)
    {
        StageInfoRow ss = null;
        try
        {
            // A missing key is caught and reported, and the method returns null.
            ss = rowMap[index];
        }
        catch
        {
            string msg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", this.GetType().Name, index);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, msg, 2);
        }
        return ss;
    }

    public List<StageInfoRow> GetRowsByGroup(int group)
    {
        // groupRows is one shared list that is cleared on every call, so a list returned earlier
        // changes when this method runs again.
        groupRows.Clear();

        StageInfoRow value = null;
        var valEnumerator = rowMap.Values.GetEnumerator();
        while (valEnumerator.MoveNext())
        {
            value = valEnumerator.Current;
            if (value.TutorialGroup == group)
            {
                groupRows.Add(value);
            }
        }

        // List.Sort is not stable, so rows with equal Rank may come back in any order.
        groupRows.Sort((x, y) => { return x.Rank.CompareTo(y.Rank); });

        return groupRows;
    }

    public Dictionary<int, StageInfoRow> GetRows()
    {
        // Returns the live dictionary rather than a copy.
        return rowMap;
    }
}
