/*
 * Keeps ShopGroupEntry rows keyed by id in one shared instance. LoadTable fills it through
 * Subscribe, and GetEntry looks up single rows.
 */
using System;
using System.Collections.Generic;

public class ShopGroupTable : Singleton<ShopGroupTable>, IClearable
{
    private Dictionary<int, ShopGroupEntry> entries = new Dictionary<int, ShopGroupEntry>();

    private ShopGroupTable() { }

    // 공통 로더 함수입니다.
    #region 공통 로더 함수입니다.
    public static bool LoadTable(TableReader reader, IClearable table, AssetLoader.TableFactory factory)
    {
        // Returns true even when the "[Table]" section is missing and nothing loads.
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
        entries.Clear();
    }

    public void Subscribe(IBattleEventListener record)
    {
        ShopGroupEntry v = record as ShopGroupEntry;
        if (v != null)
        {
            Add(v.Id, v);
        }
    }

    public void Add(int id, ShopGroupEntry entry)
    {
        // Throws if the id is already present.
        entries.Add(id, entry);
    }

    public ShopGroupEntry GetEntry(int id)
    {
        // A missing id is reported as a table index error, and the method returns null instead of
        // throwing.
        try
        {
            return entries[id];
        }
        catch
        {
            string message = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, id);
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, message, 2);
            return null;
        }
    }

    public Dictionary<int, ShopGroupEntry> GetAllEntries()
    {
        // Returns the stored dictionary itself, so changes to it change the table.
        return entries;
    }
}
