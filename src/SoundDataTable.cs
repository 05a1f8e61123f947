/*
 * Holds sound records keyed by their Id. LoadFromSheet walks the rows after the "[Table]" section,
 * builds each record through the given factory, fills it with OnEvent and passes it to Subscribe
 * on the given table, which keeps only SoundRecord instances. It returns true even when the
 * section is absent, leaving the table empty.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class SoundDataTable : Singleton<SoundDataTable>, IClearable
{
    private Dictionary<Int32, SoundRecord> _rows = new Dictionary<Int32, SoundRecord>();

    private SoundDataTable()
    {
    }

    public new static bool LoadFromSheet(TableReader _reader, IClearable _id, AssetLoader.TableFactory _callback)
    {
        if (_reader.FindSection("[Table]"))
        {
            foreach (var row in _reader)
            {
                var row_temp = _callback();
                row_temp.OnEvent(row);
                _id.Subscribe(row_temp);
            }
        }

        return true;
    }

    public void Clear()
    {
        _rows.Clear();
    }

    public void Subscribe(IBattleEventListener _id)
    {
        var type = _id as SoundRecord;
        if (null != type)
            Add(type.Id, type);
    }
    
    public void Add(Int32 _index, SoundRecord _type)
    {
        // Dictionary.Add throws ArgumentException on a repeated Id, and that exception passes out
        // through Subscribe and LoadFromSheet.
        _rows.Add(_index, _type);
    }
    
    public SoundRecord GetData(Int32 skillLevelGroup) => Get(skillLevelGroup);
    public SoundRecord Get(Int32 skillLevelGroup)
    {
        try
        {
            return _rows[skillLevelGroup];
        }
        catch
        {
            // A missing index lands here: the class name and the index are reported under the
            // TableIndex category, and the caller gets null and must check for it.
            var errMessage = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, skillLevelGroup); 
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, errMessage, 2);
            return null;
        }
    }
    
    public  Dictionary<Int32, SoundRecord> GetRows()
    {
        return _rows;
    }
}
