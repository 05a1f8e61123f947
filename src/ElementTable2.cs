/*
 * Keeps ElementStageData rows keyed by id in one shared instance. LoadTable walks the "[Table]"
 * section, builds each record through the factory, lets it read its own row, and passes it to
 * Subscribe, which stores it. GetData, Get and GetRow all resolve through the same lookup, and
 * GetRowsByGroup filters the stored rows by Kind.
 */
using System;
using System.Collections.Generic;

public class ElementTable2 : Singleton<ElementTable2>, IClearable
{
    private Dictionary<int, ElementStageData> rows = new Dictionary<int, ElementStageData>();
    private List<ElementStageData> groupRows = new List<ElementStageData>();

    private ElementTable2() { }

    // 공통 로더 함수입니다.
    #region 공통 로더 함수입니다.
    public static bool LoadTable(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        // If the section is missing, nothing loads, but the method still returns true.
        if (reader.MoveToSection("[Table]"))
        {
            foreach (TableReader.IRecordReader row in reader)
            {
                var item = factory.Invoke();
                item.OnEvent(row);
                table.Subscribe(item);
            }
        }
        return true;
    }
    #endregion

    public void Clear()
    {
        rows.Clear();
    }

    public void Subscribe(IBattleEventListener record)
    {
        // Records of any other type are dropped without notice.
        ElementStageData v = record as ElementStageData;
        if (v != null)
        {
            Add(v.Id, v);
        }
    }
    public void Add(int id, ElementStageData data)
    {
        // Dictionary.Add throws on a repeated id, so loading stops at the first duplicate row.
        rows.Add(id, data);
    }

    public ElementStageData GetData(int id) => GetRow(id);
    public ElementStageData Get(int id) => GetRow(id);
    public ElementStageData GetRow(int id)
    {
        // A missing id makes the indexer throw; the catch reports it as a table index error and
        // returns null, so callers must check for null.
        try
        {
            return rows[id];
        }
        catch
        {
            string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            return null;
        }
    }

    public List<ElementStageData> GetRowsByGroup(SkillElement element)
    {
        // The same list is reused, so each call overwrites what the previous call returned.
        groupRows.Clear();
        ElementStageData temp = null;
        var enumerator = rows.Values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            temp = enumerator.Current;

            if (temp.Kind == element)
                groupRows.Add(temp);
        }
        // Sorts ascending by Id: ids 30, 10, 20 come back as 10, 20, 30.
        groupRows.Sort((x, y) => x.Id.CompareTo(y.Id));
        return groupRows;
    }

    public Dictionary<int, ElementStageData> GetAllRows()
    {
        return rows;
    }
}
