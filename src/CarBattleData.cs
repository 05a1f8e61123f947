/*
 * Holds client-side records built from server JSON: attraction requests with their conditions,
 * shop groups merged with a shop group table entry, deck rotation sets, and plain mission, point
 * and reward records. Each JSON constructor first calls Init to create its info object and empty
 * its list, then fills fields from named keys. Timestamps arrive as strings and go through
 * long.Parse, so a non-numeric value throws. UserData turns such millisecond Unix times into
 * remaining spans, using a static offset that SetServerOffset stores.
 */
using System;
using System.Collections.Generic;
using Json;

public class AttractionRequest2
{
    // 所分配到的组
    public CompanionGroupRef Group;
    // 已完成条件数
    private int clearedCount;
    // 条件列表
    public List<ConditionValue> Conditions = new List<ConditionValue>();
    /// <summary>
    /// Data returns the same object as Group, so either name can be used.
    /// </summary>
    public CompanionGroupRef Data => Group;
    // 创建
    public AttractionRequest2(JSONNode pJsonNode)
    {
        // Init must run first because Group stays null until Init creates it.
        Init();
        // 读取组信息
        Group.companionGroupIndex = pJsonNode["companionGroupIndex"].AsInt;

        // 读取条件列表
        JsonArray conditions = pJsonNode["conditions"].AsArray;
        for (int conditionIdx=0; conditionIdx<conditions.Count; conditionIdx++)
        {
            ConditionValue condition = new ConditionValue();
            Conditions.Add(condition);
            // The count below is fixed at construction, while IsAllCleared rereads the flags, so
            // the two disagree if a flag changes later.
            condition.IsCleared = conditions[conditionIdx]["clear"].AsBool;
            condition.curValue = conditions[conditionIdx]["curValue"].AsInt;
            condition.minValue = conditions[conditionIdx]["minValue"].AsInt;
            condition.maxValue = conditions[conditionIdx]["maxValue"].AsInt;
            if (condition.IsCleared)
            {
                clearedCount++;
            }
        }
    }
    // 初始化数据
    private void Init()
    {
        Group = new CompanionGroupRef();
        Conditions.Clear();
    }
    // 获得已完成数量
    public int GetClearedCount()
    {
        return clearedCount;
    }
    // 获得条件数
    public int GetConditionCount()
    {
        return Conditions.Count;
    }
    // 条件是否达成
    public bool IsAllCleared()
    {
        // A request with no conditions never counts as complete.
        if (Conditions.Count == 0)
        {
            return false;
        }
        for (int conditionIdx=0; conditionIdx<Conditions.Count; conditionIdx++)
        {
            if (!Conditions[conditionIdx].IsCleared)
            {
                return false;
            }
        }
        return true;
    }
}

public class RewardSlot2
{
    public QuestEventType Reward;
    // 配置表数据
    public SystemCheck    Config;
    public int            Count;
    public int            Limit;
    public int            Level;
}

public class ShopData
{
    public BoosterEntry Info;
    // 商品列表
    public List<PurchaseLimit> Items = new List<PurchaseLimit>();
    /// <summary>
    /// Data, Group and GroupInfo all return Info; ProductList and Products both return Items.
    /// </summary>
    public BoosterEntry Data => Info;
    public BoosterEntry Group => Info;
    public BoosterEntry GroupInfo => Info;
    public List<PurchaseLimit> ProductList => Items;
    public List<PurchaseLimit> Products => Items;
    public ShopData(JSONNode pJsonNode)
    {
        Init();
        int groupIndex = pJsonNode["groupIdx"].AsInt;
        // Category, order and priority come from the table entry for this group index, not from
        // the JSON.
        ShopGroupEntry carShop = Singleton<ShopGroupTable>.Instance.GetEntry(groupIndex);
        Info.GroupId = groupIndex;
        // The period time is sent as a string and parsed as a millisecond value.
        Info.time = long.Parse((string)pJsonNode["periodTime"]);
        Info.Config = carShop.Check;//配置表数据
        Info.Category = carShop.Kind;
        Info.Level = carShop.Order;
        Info.Flag = carShop.Priority;
        // 商品数据
        JsonArray datas = pJsonNode["datas"].AsArray;
        // With no product entries, Items stays empty and the shop still keeps its group info.
        if (null != datas && datas.Count > 0)
        {
            PurchaseLimit data = null;
            for (int dataIdx = 0; dataIdx < datas.Count; dataIdx++)
            {
                data = new PurchaseLimit();
                Items.Add(data);
                data.ProductId = datas[dataIdx]["idx"].AsInt;
                data.maxBuyCount = datas[dataIdx]["maxBuyCount"].AsInt;
                data.curBuyCount = datas[dataIdx]["curBuyCount"].AsInt;
                // Each product carries its own time, parsed the same way as the period time.
                data.time = long.Parse((string)datas[dataIdx]["time"]);
            }
        }
    }
	// 初始化数据
    private void Init()
    {
        Info = new BoosterEntry();
        Items.Clear();
    }
}

public class MissionData
{
    public int index;
    public int GroupId;
    public PopupKind Reward;
    public SequenceMode Condition;
    public int missionOrder;
    public bool IsLocked;
    public List<ConditionValue> Targets = new List<ConditionValue>();
}

public class PointData
{
    public int index;
    public int GroupId;
    public PopupKind Reward;
    public ExchangeMode Condition;
    public int curCollectPoint;
    public int maxCollectPoint;
    public bool IsCollected;
    public bool IsRewarded;
    public int Progress;
    public int Level;
}

public class DeckRotationSet
{
    public IndexTime Info;
    // 伙伴列表
    public List<IndexTime> Companions = new List<IndexTime>();
    public IndexTime Data => Info;
    public List<IndexTime> Slots => Companions;
    public DeckRotationSet(JSONNode pJsonNode)
    {
        Init();
        Info.index = pJsonNode["idx"].AsInt;
        // The set's time and each companion's nextTime are both string timestamps parsed with
        // long.Parse.
        Info.time = long.Parse((string)pJsonNode["time"]);
        // 所有伙伴的信息
        JsonArray companions = pJsonNode["companion"].AsArray;
        JSONNode companion = null;
        IndexTime car = null;
        for (int carIdx = 0; carIdx < companions.Count; carIdx++)
        {
            car = new IndexTime();
            Companions.Add(car);
            companion = companions[carIdx];
            car.index = companion["idx"].AsInt;
            car.NextTime = long.Parse((string)companion["nextTime"]);
        }
    }
    // 初始化数据
    private void Init()
    {
        Info = new IndexTime();
        Companions.Clear();
    }
}

// 服务端时间处理
public class UserData
{
    public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// Milliseconds added to the local UTC clock; it stays zero until SetServerOffset is called.
    /// </summary>
    private static long serverOffset = 0;
    public static TimeSpan TimeUntil(long serverTime)
    {
        // 获得目标时间
        DateTime target = UnixEpoch.AddMilliseconds(serverTime);
        // For example, with serverTime 1,000,060,000, a local clock of 1,000,000,000 ms and offset
        // 5,000, the span is 55 seconds; a past target gives a negative span.
        TimeSpan span = target - DateTime.UtcNow.AddMilliseconds(serverOffset);
        return span;
    }
    // 设置服务端时间偏移
    public static void SetServerOffset(long offset)
    {
        serverOffset = offset;
    }
    // 当前时间
    public static DateTime GetServerNow()
    {
        // Same clock as TimeUntil, so remaining times and this value agree.
        return DateTime.UtcNow.AddMilliseconds(serverOffset);
    }
    /// <summary>
    /// These members only forward to the methods above.
    /// </summary>
    public static DateTime baseDateTime => UnixEpoch;
    public static TimeSpan GetRemainTime(long serverTime) => TimeUntil(serverTime);
    public static TimeSpan getRemainTime(long serverTime) => TimeUntil(serverTime);
    public static DateTime GetServerTime() => GetServerNow();
    public static void SetServerTime(long offset) => SetServerOffset(offset);
    public static void SetServerTimeOffset(long offset) => SetServerOffset(offset);
}
