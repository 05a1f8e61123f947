/*
 * Loads effect rows into a keyed table. EffectData2 reads eight columns in order, parsing the
 * fourth from text into EffectDisplayMode, and exposes many read-only aliases that return the same
 * few fields. SkillTable2 is filled like the other sheet tables: LoadFromSheet builds each row
 * through the factory, calls OnEvent, then Subscribe, which keeps only EffectData2 rows and stores
 * them by Id. A repeated Id is reported and dropped instead of throwing.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class EffectData2 : IBattleEventListener
{
    public Int32    Id;
    public String  Name;
    public String  Detail;
    public EffectDisplayMode       Kind;
    public Int32        Amount;
    public Int32      Duration;
    public Int32      Weight;
    public Int32      Rank;
    /// <summary>
    /// These aliases share storage: skillFxCode, effectName, shotEffectName and subPath all return
    /// Name, so one value is seen under every one of these names.
    /// </summary>
    public String skillFxCode => Name;
    public String effectName => Name;
    public String shotEffectName => Name;
    public String subPath => Name;
    public EffectDisplayMode displayMode => Kind;
    public EffectDisplayMode usage => Kind;
    /// <summary>
    /// Likewise soundIndex, seId and cutinManualSoundId all read Amount, waitFrame reads Duration,
    /// the five count-style names read Weight and angleTableIndex reads Rank.
    /// </summary>
    public Int32 soundIndex => Amount;
    public Int32 seId => Amount;
    public Int32 cutinManualSoundId => Amount;
    public Int32 waitFrame => Duration;
    public Int32 variationCount => Weight;
    public Int32 animationCount => Weight;
    public Int32 shotAnimCount => Weight;
    public Int32 cutinSoundMaxNum => Weight;
    public Int32 angleVariantCount => Weight;
    public Int32 angleTableIndex => Rank;
    

    public void OnEvent(TableReader.IRecordReader row)
    {
        String tmpString = String.Empty;
        
        Int32 FieldIndex = 0;
        row.GetField(FieldIndex++, out Id);
        row.GetField(FieldIndex++, out Name);
        row.GetField(FieldIndex++, out Detail);
        row.GetField(FieldIndex++, out tmpString);
        Kind = UiHelper.ParseEnumOrDefault<EffectDisplayMode>(tmpString);
        row.GetField(FieldIndex++, out Amount);
        row.GetField(FieldIndex++, out Duration);
        row.GetField(FieldIndex++, out Weight);
        row.GetField(FieldIndex++, out Rank);
    }
}

public class SkillTable2 : Singleton<SkillTable2>, IClearable
{
    private  Dictionary<Int32/*Index*/, EffectData2> _rows = new Dictionary<Int32, EffectData2>();

    private SkillTable2()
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
        var type = _id as EffectData2;
        if (null != type)
            Add(type.Id, type);
    }
    
    public void Add(Int32 _index, EffectData2 _type)
    {
        // The first row with a given index wins; a later duplicate is reported under TableIndex
        // and skipped.
        if(_rows.ContainsKey(_index))
        {
            var errMessage = string.Format("{0} 테이블에 같은 인덱스 {1}가 존재 합니다", GetType().Name, _index);
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, errMessage, 2);
            return;
        }

        _rows.Add(_index, _type);
    }
    
    public EffectData2 GetData(Int32 _index) => Get(_index);
    public EffectData2 GetEffectData(Int32 _index) => Get(_index);
    public EffectData2 Get(Int32 _index)
    {
        try
        {
            // A missing index raises KeyNotFoundException, which the catch turns into an error
            // report and a null return; GetData and GetEffectData go through this same path.
            return _rows[_index];
        }
        catch
        {
            var errMessage = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, _index); 
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, errMessage, 2);
            return null;
        }
    }

    public  Dictionary<Int32, EffectData2> GetRows()
    {
        return _rows;
    }
}
