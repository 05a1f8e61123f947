/*
 * Loads store product rows keyed by Id. ProductEntry reads 23 columns in order: 13 fixed fields,
 * one reward block of three columns, an extra-id count and six extra-id columns, keeping only as
 * many entries as the counts allow. Several alias properties return the same fields, so Store,
 * PriceKind and CurrencyType are all Market, and Costs and RewardList are the same list.
 * ProductDatabase loads rows through the same factory, OnEvent and Subscribe sequence as the other
 * sheet tables and adds lookup by store and SKU.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class ProductEntry : IBattleEventListener
{
    public Int32        Id;
    public String      Name;
    public Int32        Price;
    public Int32        StockLimit;
    public String      Description;
    public String      IconName;
    public ResetCycle   Cycle;
    public Int32        SortOrder;
    public StoreKind            Market;
    public String      Sku;
    public String      Tag;
    public Int32        CompanionCount;
    public List<ItemMatcher> Companions;

    public Int32 ExtraCount;
    public List<Int32> ExtraIds; //유효하지않은 값이 '-1', 
    public StoreKind Store => Market;
    public StoreKind PriceKind => Market;
    public StoreKind CurrencyType => Market;
    public List<ItemMatcher> Costs => Companions;
    public List<ItemMatcher> RewardList => Companions;
    public List<Int32> ItemIds => ExtraIds;
    /// <summary>
    /// TextId returns StockLimit, not a separate column.
    /// </summary>
    public Int32 TextId => StockLimit;

    public ProductEntry()
    {
    }

    public void OnEvent(TableReader.IRecordReader row)
    {
        Companions = new List<ItemMatcher>();
        ExtraIds = new List<Int32>();
        String tmpString = String.Empty;
        Int32 tmpInt = 0;
        
        Int32 FieldIndex = 0;
        row.GetField(FieldIndex++, out Id);
        row.GetField(FieldIndex++, out Name);
        row.GetField(FieldIndex++, out Price);
        row.GetField(FieldIndex++, out StockLimit);
        row.GetField(FieldIndex++, out Description);
        row.GetField(FieldIndex++, out IconName);
        row.GetField(FieldIndex++, out tmpString);
        Cycle = UiHelper.ParseEnumOrDefault<ResetCycle>(tmpString);
        row.GetField(FieldIndex++, out SortOrder);
        row.GetField(FieldIndex++, out tmpString);
        Market = UiHelper.ParseEnumOrDefault<StoreKind>(tmpString);
        row.GetField(FieldIndex++, out Sku);
        row.GetField(FieldIndex++, out Tag);
        row.GetField(FieldIndex++, out CompanionCount);

        // The loop runs once, so at most one reward block is read; its three columns are always
        // consumed to keep later indexes aligned, and the block is kept only when CompanionCount
        // is at least 1.
        for (Int32 i = 0; i < 1; ++i)
        {
            ItemMatcher tmpStruct = new ItemMatcher();

            row.GetField(FieldIndex++, out tmpString);
            tmpStruct.ItemKind = UiHelper.ParseEnumOrDefault<RewardType>(tmpString);
            row.GetField(FieldIndex++, out tmpStruct.Id);
            row.GetField(FieldIndex++, out tmpStruct.SecondaryId);
            if (i < CompanionCount)
            {
                Companions.Add(tmpStruct);
            }
        }

        row.GetField(FieldIndex++, out ExtraCount);

        // Six id columns are always read so the column count stays fixed; with ExtraCount 2, the
        // first two values are kept and the other four are read and dropped.
        for (Int32 i = 0; i < 6; ++i)
        {
            row.GetField(FieldIndex++, out tmpInt);
            if (i < ExtraCount)
            {
                ExtraIds.Add(tmpInt);
            }
        }
    }
}

public class ProductDatabase : Singleton<ProductDatabase>, IClearable
{
    private  Dictionary<Int32/*Index*/, ProductEntry> _rows = new Dictionary<Int32, ProductEntry>();

    private ProductDatabase()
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
        var type = _id as ProductEntry;
        if (null != type)
            Add(type.Id, type);
    }
    
    public void Add(Int32 _index, ProductEntry _type)
    {
        // Dictionary.Add throws on a repeated Id, unlike SkillTable2, which reports and skips
        // duplicates.
        _rows.Add(_index, _type);
    }
    
    public ProductEntry Get(Int32 _index)
    {
        try
        {
            // A missing index is caught, reported with the class name and index, and turned into a
            // null return.
            return _rows[_index];
        }
        catch
        {
            var errMessage = string.Format("{0} 테이블에 없는 인덱스 {1}입니다", GetType().Name, _index); 
            PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, errMessage, 2);
            return null;
        }
    }
    
    public ProductEntry FindBySku(StoreKind _rank, String _key)
    {
        ProductEntry tableData = null;
        // Linear scan over all rows; the first row whose Market and Sku both match is returned,
        // with Sku compared by ordinal string equality.
        var enumerator = _rows.Values.GetEnumerator();
        while (enumerator.MoveNext())
        {
            tableData = enumerator.Current;
            
            if (tableData.Market == _rank && tableData.Sku == _key)
            {
                return tableData;
            }
        }
        
        // Reached only when no row matches; the market and SKU are reported and null is returned.
        var errMessage = string.Format("{0} 테이블에 없는 Marget : {1}, SKU : {2}입니다", GetType().Name, _rank, _key); 
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TableIndex, errMessage, 2);
        return null;
    }
    
    public  Dictionary<Int32, ProductEntry> GetRows()
    {
        return _rows;
    }
}
