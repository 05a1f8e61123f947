/*
 * Holds one shop group row, filled by OnEvent, which reads columns in fixed order. It keeps a
 * variable-length item list that is cut from a fixed block of item columns.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopGroupEntry : IBattleEventListener
{
    public int Id;
    public string Code;
    public StageKind Kind;
    public int Order;
    public int Cost;
    public int Rank;
    public string Name;
    public string Icon;
    /// <summary>
    /// PrefabName returns the same value as Icon.
    /// </summary>
    public string PrefabName => Icon;
    public string Description;
    public int GroupId;
    public QuestEventType EventType;
    public SystemCheck Check;
    public int CheckValue;
    public int TargetMin;
    public int TargetMax;
    public int Priority;
    public int Limit;
    public int Weight;
    public int ItemCount;
    public List<int> Items;

    public ShopGroupEntry() { }
    public void OnEvent(TableReader.IRecordReader record)
    {
        // Items is replaced on every OnEvent call, so reading a row twice does not append to the
        // old list.
        Items = new List<int>();

        string text = string.Empty;
        int item = 0;
        int column = 0;
        record.Read(column++, out Id);
        record.Read(column++, out Code);
        record.Read(column++, out text);
        Kind = UiHelper.ParseEnumOrDefault<StageKind>(text);
        record.Read(column++, out Order);
        record.Read(column++, out Cost);
        record.Read(column++, out Rank);
        record.Read(column++, out Name);
        record.Read(column++, out Icon);
        record.Read(column++, out Description);
        record.Read(column++, out GroupId);
        record.Read(column++, out text);
        EventType = UiHelper.ParseEnumOrDefault<QuestEventType>(text);
        record.Read(column++, out text);
        Check = UiHelper.ParseEnumOrDefault<SystemCheck>(text);
        record.Read(column++, out CheckValue);
        record.Read(column++, out TargetMin);
        record.Read(column++, out TargetMax);
        record.Read(column++, out Priority);
        record.Read(column++, out Limit);
        record.Read(column++, out Weight);
        record.Read(column++, out ItemCount);
        // All eight item columns are always read, so nothing after them shifts position, but only
        // the first ItemCount values are kept. For example, ItemCount 3 keeps slots 0 to 2 and
        // skips five. A value of 8 or more keeps all eight, and 0 or less keeps none.
        for (int i = 0; i < 8; ++i)
        {
            record.Read(column++, out item);
            if (i < ItemCount)
            {
                Items.Add(item);
            }
        }
    }
}
