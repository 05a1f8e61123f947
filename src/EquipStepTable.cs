/*
 * Keeps table rows in two indexes, one by Id and one grouping rows by their Level, with each group
 * sorted by Cost. Load reads every record of the "[Table]" section into a factory-made entity and
 * passes it to Subscribe, which forwards only CompanionStatRow instances to Add. Lookups that find
 * nothing report a TableIndex error and return null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

public class EquipStepTable : Singleton<EquipStepTable>, IClearable
{
    private Dictionary<int, CompanionStatRow> dictionary = new Dictionary<int, CompanionStatRow>();
    /// <summary>
    /// Rows keyed by Level; each list is re-sorted by Cost on every Add, so readers always see
    /// ascending Cost.
    /// </summary>
    private Dictionary<int, List<CompanionStatRow>> groupDictionary = new Dictionary<int, List<CompanionStatRow>>();

    private EquipStepTable()
    {
    }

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
        // Returns true even when the section cannot be opened, in which case nothing is added.
        return true;
    }

    public void Clear()
    {
        this.dictionary.Clear();
        this.groupDictionary.Clear();
    }

    public void Subscribe(IBattleEventListener pEntity)
    {
        CompanionStatRow _entity = pEntity as CompanionStatRow;

        if (_entity != null)
            Add(_entity.Id, _entity);
    }

    public void Add(int Id, CompanionStatRow pEntity)
    {
        // Dictionary.Add throws on a duplicate Id, and because it runs first, a duplicate never
        // reaches a group list.
        this.dictionary.Add(Id, pEntity);

        List<CompanionStatRow> _dataList;
        if(!groupDictionary.TryGetValue(pEntity.Level, out _dataList))
        {
            _dataList = new List<CompanionStatRow>();
            groupDictionary.Add(pEntity.Level, _dataList);
        }
        _dataList.Add(pEntity);

        // List.Sort is not stable, so rows with equal Cost can change their relative order after
        // each insert.
        _dataList.Sort(
            delegate (CompanionStatRow x, CompanionStatRow y)
            {
                return x.Cost.CompareTo(y.Cost);
            }
        );
    }

    public CompanionStatRow GetById(int pIndex)
    {
        CompanionStatRow _data = null;
        if (!this.dictionary.TryGetValue(pIndex, out _data))
        {
            string _error;
            _error = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, pIndex);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _error, 2);
        }

        return _data;
    }
    
    public List<CompanionStatRow> GetGroup(int pEquipGroup)
    {
        List<CompanionStatRow> _dataList = null;
        if (this.groupDictionary.TryGetValue(pEquipGroup, out _dataList))
            return _dataList;

        string _error;
        _error = string.Format("{0} 테이블에 없는 그룹 {1}입니다", GetType().Name, pEquipGroup);
        ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _error, 2);
        return null;
    }

    public CompanionStatRow GetStep(int pEquipGroup, int pEquipStep) => GetByGroupStep(pEquipGroup, pEquipStep);
    public CompanionStatRow GetByGroupStep(int pEquipGroup, int pEquipStep)
    {
        List<CompanionStatRow> _dataList = null;
        if(this.groupDictionary.TryGetValue(pEquipGroup, out _dataList))
        {
            CompanionStatRow _data;
            // Cost acts as the step: for group 3, step 2, this returns the first row in the
            // Level-3 list whose Cost is 2.
            _data = _dataList.Find(
                delegate (CompanionStatRow x)
                {
                    return x.Level == pEquipGroup && x.Cost == pEquipStep;
                }
            );

            if (_data != null)
                return _data;
        }

        string _error;
        _error = string.Format("{0} 테이블에 없는 그룹 {1}, 스텝 {2}입니다", GetType().Name, pEquipGroup, pEquipStep);
        ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, _error, 2);

        return null;
    }

    public Dictionary<int, CompanionStatRow> GetAll()
    {
        // Returns the internal dictionary itself, not a copy.
        return this.dictionary;
    }
}
