/*
 * Holds LevelData rows keyed by Id in a shared instance, loaded row by row from the "[Table]"
 * section; FindById and GetLevelList simply forward to Get and GetAll.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;

public class LevelTable : Singleton<LevelTable>, IClearable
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
    var table = record as LevelData;
    if (table != null)
    {
      this.Add(table.Id, table);
    }
  }

  public void Add(int id, LevelData data)
  {
    // Dictionary.Add throws on a repeated Id, so loading the same data again needs Clear first.
    this.records.Add(id, data);
  }

  public LevelData FindById(int id) => Get(id);
  public LevelData Get(int id)
  {
    try
    {
      return this.records[id];
    }
    catch
    {
      string arg = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", base.GetType().Name, id);
      PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, arg, 2);
    }
    return null;
  }

  public Dictionary<int, LevelData> GetLevelList() => GetAll();
  public Dictionary<int, LevelData> GetAll()
  {
    // Returns the live dictionary, not a copy, so changes made through it alter the table itself.
    return this.records;
  }

  private LevelTable()
  {
  }

  private Dictionary<int, LevelData> records = new Dictionary<int, LevelData>();
}
