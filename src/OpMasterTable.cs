/*
 * Defines several singleton lookup tables and two row types that are filled from a table file.
 * Each table's static Load opens the "[Table]" section, builds one entity per record through the
 * supplied factory, and lets the entity read its own columns through OnEvent. It then hands the
 * entity to Subscribe, which keeps only the table's row type and stores it with Add. Lookups by
 * key catch the failed dictionary access, report a TableIndex error naming the table type and key,
 * and return null. The group and attribute-and-level searches scan all values instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;


public class GroupTable : Singleton<GroupTable>, IClearable
{
    private Dictionary<int, StageRecord> dictionary;
    /// <summary>
    /// Shared buffer reused by GetGroup; each call clears and refills it, so a list returned
    /// earlier changes on the next call, and callers that keep results must copy them.
    /// </summary>
    private List<StageRecord> resultSet;

    private GroupTable()
    {
        dictionary = new Dictionary<int, StageRecord>();
        resultSet = new List<StageRecord>();
    }

    #region Table Control
    public static bool Load(TableReader pReader, IClearable pTable, AssetLoader.TableFactory pFactory)
    {
        if (pReader.Open("[Table]"))
        {
            foreach (TableReader.IRecordReader li in pReader)
            {
                IBattleEventListener _entity = pFactory();
                _entity.OnEvent(li);
                pTable.Subscribe(_entity);
            }
        }
        // Returns true whether or not the section opened; a missing section leaves the table
        // empty.
        return true;
    }
    public void Clear()
    {
        dictionary.Clear();
    }

    public void Subscribe(IBattleEventListener __PELRINEXEntity)
    {
        StageRecord _entity = __PELRINEXEntity as StageRecord;
        if (_entity != null)
        {
            Add(_entity.Id, _entity);
        }
    }

    public void Add(int pId, StageRecord pEntity)
    {
        // Throws on a duplicate Id, and since Load has no handler, the exception leaves Load and
        // stops reading at that record.
        dictionary.Add(pId, pEntity);
    }

    public StageRecord GetById(int pIndex)
    {
        try
        {
            // A missing key throws KeyNotFoundException, which is handled below; the bare catch
            // also turns any other exception into the same report and a null result.
            return dictionary[pIndex];
        }
        catch
        {
            string _error;
            _error = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, pIndex);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _error, 2);
            return null;
        }
    }

    public List<StageRecord> GetGroup(int pGroup)
    {
        resultSet.Clear();

        StageRecord _entity = null;
        // Linear scan over every row, keeping those whose Level equals pGroup; a group with no
        // rows yields an empty list and reports no error.
        Dictionary<int, StageRecord>.ValueCollection.Enumerator _Enum = dictionary.Values.GetEnumerator();
        while (_Enum.MoveNext())
        {
            _entity = _Enum.Current;
            if (_entity.Level == pGroup)
            {
                resultSet.Add(_entity);
            }
        }

        // Sorted by Id ascending, e.g. rows 12, 5 and 9 in group 2 come back as 5, 9, 12.
        resultSet.Sort(
             delegate (StageRecord x, StageRecord y)
             {
                 return x.Id.CompareTo(y.Id);
             }
        );

        return resultSet;
    }

    public Dictionary<int, StageRecord> GetAll()
    {
        return dictionary;
    }
    #endregion
}

public class ItemRow2 : IBattleEventListener
{
    public int Id;
    public string Name;
    public ItemUsage Kind;
    public int Value;
    public ValueMode Category;
    public int Level;

    public ItemRow2()
    {
    }

    public void OnEvent(TableReader.IRecordReader pDataSet)
    {
        // Reused for both text columns that are converted to enums.
        string _value = string.Empty;
        int index = 0;

        // index is post-incremented on each read, so columns are taken strictly as 0 through 5:
        // Id, Name, Kind, Value, Category, Level.
        pDataSet.GetData(index++, out Id);                                                              // ID
        pDataSet.GetData(index++, out Name);                                                            // Name

        pDataSet.GetData(index++, out _value);
        // The column arrives as text and is converted with UiHelper.ParseEnumOrDefault.
        Kind = UiHelper.ParseEnumOrDefault<ItemUsage>(_value);

        pDataSet.GetData(index++, out Value);

        pDataSet.GetData(index++, out _value);
        Category = UiHelper.ParseEnumOrDefault<ValueMode>(_value);

        pDataSet.GetData(index++, out Level);
    }
}

public class EventPlanTable : Singleton<EventPlanTable>, IClearable
{
    private Dictionary<int, EventInfo> dictionary;

    private EventPlanTable()
    {
        dictionary = new Dictionary<int, EventInfo>();
    }

    #region Table Control
    public static bool Load(TableReader pReader, IClearable pTable, AssetLoader.TableFactory pFactory)
    {
        if (pReader.Open("[Table]"))
        {
            foreach (TableReader.IRecordReader li in pReader)
            {
                IBattleEventListener _entity = pFactory();
                _entity.OnEvent(li);
                pTable.Subscribe(_entity);
            }
        }
        return true;
    }
    public void Clear()
    {
        dictionary.Clear();
    }

    public void Subscribe(IBattleEventListener __PELRINEXEntity)
    {
        EventInfo _entity = __PELRINEXEntity as EventInfo;
        if (_entity != null)
        {
            // Keyed on Index rather than an Id field, so two rows sharing an Index make Add throw.
            Add(_entity.Index, _entity);
        }
    }

    public void Add(int pId, EventInfo pEntity)
    {
        dictionary.Add(pId, pEntity);
    }

    public EventInfo GetById(int pIndex)
    {
        try
        {
            return dictionary[pIndex];
        }
        catch
        {
            string _error;
            _error = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, pIndex);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _error, 2);
            return null;
        }
    }

    public Dictionary<int, EventInfo> GetAll()
    {
        return dictionary;
    }
    #endregion
}

public class StatRow : IBattleEventListener
{
    public int Id;
    public int Group;
    public int Step;
    public int Attack;
    public int Defense;
    public int Health;
    public int Speed;
    public int Critical;
    public int Evasion;
    public int Accuracy;
    public int Luck;
    public int Cost;

    public StatRow()
    {
    }

    public void OnEvent(TableReader.IRecordReader pDataSet)
    {
        // Twelve integer columns are read in declaration order, 0 through 11, with Id first and
        // Cost last; inserting a column in the file shifts every later field.
        int index = 0;

        pDataSet.GetData(index++, out Id);
        pDataSet.GetData(index++, out Group);
        pDataSet.GetData(index++, out Step);
        pDataSet.GetData(index++, out Attack);
        pDataSet.GetData(index++, out Defense);
        pDataSet.GetData(index++, out Health);
        pDataSet.GetData(index++, out Speed);
        pDataSet.GetData(index++, out Critical);
        pDataSet.GetData(index++, out Evasion);
        pDataSet.GetData(index++, out Accuracy);
        pDataSet.GetData(index++, out Luck);
        pDataSet.GetData(index++, out Cost);
    }
}

public class LevelUpTable : Singleton<LevelUpTable>, IClearable
{
    private Dictionary<int, LevelUpData> dictionary;

    private LevelUpTable()
    {
        dictionary = new Dictionary<int, LevelUpData>();
    }

    #region Table Control
    public static bool Load(TableReader pReader, IClearable pTable, AssetLoader.TableFactory pFactory)
    {
        if (pReader.Open("[Table]"))
        {
            foreach (TableReader.IRecordReader li in pReader)
            {
                IBattleEventListener _entity = pFactory();
                _entity.OnEvent(li);
                pTable.Subscribe(_entity);
            }
        }
        return true;
    }
    public void Clear()
    {
        dictionary.Clear();
    }

    public void Subscribe(IBattleEventListener __PELRINEXEntity)
    {
        LevelUpData _entity = __PELRINEXEntity as LevelUpData;
        if (_entity != null)
        {
            Add(_entity.Id, _entity);
        }
    }

    public void Add(int pId, LevelUpData pEntity)
    {
        dictionary.Add(pId, pEntity);
    }

    public LevelUpData GetById(int pIndex)
    {
        try
        {
            return dictionary[pIndex];
        }
        catch
        {
            string _error;
            _error = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, pIndex);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _error, 2);
            return null;
        }
    }

    /// <summary>
    /// Alias that forwards to GetByAttributeLevel.
    /// </summary>
    public LevelUpData GetLevelUpData(ItemRarity pAttribute, int pLevel) => GetByAttributeLevel(pAttribute, pLevel);
    public LevelUpData GetByAttributeLevel(ItemRarity pAttribute, int pLevel)
    {
        // Scans all rows and returns the first one, in dictionary enumeration order, whose
        // Category and Level both match; when several rows share that pair, the key does not
        // decide which one is returned.
        Dictionary<int, LevelUpData>.ValueCollection.Enumerator _Enum = dictionary.Values.GetEnumerator();
        LevelUpData _entity = null;
        while (_Enum.MoveNext())
        {
            _entity = _Enum.Current;
            if (_entity.Category == pAttribute && _entity.Level == pLevel)
            {
                return _entity;
            }
        }

        string _error;
        // Reached only when no row matches; the message carries both the attribute and the level.
        _error = string.Format("{0} 테이블에 없는 속성 : {1}, 레벨 : {2}입니다", GetType().Name, pAttribute, pLevel);
        ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _error, 2);
        return null;
    }

    public Dictionary<int, LevelUpData> GetAll()
    {
        return dictionary;
    }
    #endregion
}

public class MakingRecipeTable : Singleton<MakingRecipeTable>, IClearable
{
    private Dictionary<int, MakingRecipe> dictionary;

    private MakingRecipeTable()
    {
        dictionary = new Dictionary<int, MakingRecipe>();
    }

    #region Table Control
    public static bool Load(TableReader pReader, IClearable pTable, AssetLoader.TableFactory pFactory)
    {
        if (pReader.Open("[Table]"))
        {
            foreach (TableReader.IRecordReader li in pReader)
            {
                IBattleEventListener _entity = pFactory();
                _entity.OnEvent(li);
                pTable.Subscribe(_entity);
            }
        }
        return true;
    }
    public void Clear()
    {
        dictionary.Clear();
    }

    public void Subscribe(IBattleEventListener __PELRINEXEntity)
    {
        MakingRecipe _entity = __PELRINEXEntity as MakingRecipe;
        if (_entity != null)
        {
            Add(_entity.Id, _entity);
        }
    }

    public void Add(int pId, MakingRecipe pEntity)
    {
        dictionary.Add(pId, pEntity);
    }

    /// <summary>
    /// Shorthand that forwards to GetById and keeps its missing-key handling.
    /// </summary>
    public MakingRecipe Get(int pIndex) => GetById(pIndex);

    public MakingRecipe GetById(int pIndex)
    {
        try
        {
            return dictionary[pIndex];
        }
        catch
        {
            string _error;
            _error = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, pIndex);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _error, 2);
            return null;
        }
    }

    public Dictionary<int, MakingRecipe> GetAll()
    {
        // Returns the internal dictionary, so callers that modify it modify the table.
        return dictionary;
    }
    #endregion
}
