/// <summary>
/// Stores one slot's timer record in six fields: an owning CooldownSource, two ints, a slot number,
/// a long timestamp and an int of flags. Every property is a read-write alias of one of these
/// fields. Writing through any alias changes what all of that field's other aliases read, so the
/// names only label how a caller uses a field. The fields themselves are never split or converted.
/// </summary>
public class CraftingSlotInfo
{
    public CooldownSource Owner;
    public int StartIndex;
    public int EndIndex;
    public int slot;
    public long Timestamp;
    public int Flags;
    /// <summary>
    /// These six names read and write Owner.
    /// </summary>
    public CooldownSource MainType { get => Owner; set => Owner = value; }
    public CooldownSource type { get => Owner; set => Owner = value; }
    public CooldownSource Source { get => Owner; set => Owner = value; }
    public CooldownSource battleType { get => Owner; set => Owner = value; }
    public CooldownSource TimerTypeRIdx { get => Owner; set => Owner = value; }
    public CooldownSource makingState { get => Owner; set => Owner = value; }
    /// <summary>
    /// These six names share StartIndex: setting SubType to 3 makes itemKind read 3.
    /// </summary>
    public int SubType { get => StartIndex; set => StartIndex = value; }
    public int subTypeIndex { get => StartIndex; set => StartIndex = value; }
    public int TargetType { get => StartIndex; set => StartIndex = value; }
    public int battleTypeId { get => StartIndex; set => StartIndex = value; }
    public int MakingType { get => StartIndex; set => StartIndex = value; }
    public int itemKind { get => StartIndex; set => StartIndex = value; }
    /// <summary>
    /// These six names share EndIndex.
    /// </summary>
    public int Index { get => EndIndex; set => EndIndex = value; }
    public int index { get => EndIndex; set => EndIndex = value; }
    public int targetIndex { get => EndIndex; set => EndIndex = value; }
    public int ChestId { get => EndIndex; set => EndIndex = value; }
    public int MakingItemRIdx { get => EndIndex; set => EndIndex = value; }
    public int data_key { get => EndIndex; set => EndIndex = value; }
    /// <summary>
    /// These nine names share Timestamp, including startTime and EndTime, so writing startTime
    /// changes what EndTime, endTime and CompleteTime read.
    /// </summary>
    public long EndTime { get => Timestamp; set => Timestamp = value; }
    public long endTime { get => Timestamp; set => Timestamp = value; }
    public long CompleteTime { get => Timestamp; set => Timestamp = value; }
    public long EventTime { get => Timestamp; set => Timestamp = value; }
    public long finishTime { get => Timestamp; set => Timestamp = value; }
    public long endTimestamp { get => Timestamp; set => Timestamp = value; }
    public long deliverTime { get => Timestamp; set => Timestamp = value; }
    public long endDateTime { get => Timestamp; set => Timestamp = value; }
    public long startTime { get => Timestamp; set => Timestamp = value; }
    /// <summary>
    /// These four names share Flags and are read and written as the same int.
    /// </summary>
    public int NeedTime { get => Flags; set => Flags = value; }
    public int BaseTimeCostMin { get => Flags; set => Flags = value; }
    public int TotalMinutes { get => Flags; set => Flags = value; }
    public int makingTimeForMinute { get => Flags; set => Flags = value; }
    /// <summary>
    /// The only alias of slot.
    /// </summary>
    public int UseSlotIndex { get => slot; set => slot = value; }
}
