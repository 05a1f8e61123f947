/*
 * Holds one skill row, filled by OnEvent from a table record whose columns are read in a fixed
 * order starting at 0.
 */
using UnityEngine;

public class OperateSkill : IBattleEventListener
{
    public int Id;
    public int Cost;
    public int Rank;
    public string Name;
    public int MinValue;
    public int MaxValue;
    public int Duration;
    public string Description;
    public int Count;
    public QuestEventType EventType;
    public SystemCheck Check;
    public int CheckValue;
    public int TargetMin;
    public int TargetMax;
    public int Limit;
    public BonusKind Bonus;
    public int BonusValue;

    public OperateSkill() { }
    public void OnEvent(TableReader.IRecordReader record)
    {
        string text = string.Empty;
        // Each Read moves column up by one, so the order of these reads must match the table's
        // column order. Adding or removing a read shifts every later field.
        int column = 0;
        record.Read(column++, out Id);
        record.Read(column++, out Cost);
        record.Read(column++, out Rank);
        record.Read(column++, out Name);
        record.Read(column++, out MinValue);
        record.Read(column++, out MaxValue);
        record.Read(column++, out Duration);
        record.Read(column++, out Description);
        record.Read(column++, out Count);
        // The text columns are turned into enum values through ParseEnumOrDefault. The variable
        // text is reused as scratch space for each of these columns.
        record.Read(column++, out text);
        EventType = UiHelper.ParseEnumOrDefault<QuestEventType>(text);
        record.Read(column++, out text);
        Check = UiHelper.ParseEnumOrDefault<SystemCheck>(text);
        record.Read(column++, out CheckValue);
        record.Read(column++, out TargetMin);
        record.Read(column++, out TargetMax);
        record.Read(column++, out Limit);
        record.Read(column++, out text);
        Bonus = UiHelper.ParseEnumOrDefault<BonusKind>(text);
        record.Read(column++, out BonusValue);
    }

}
