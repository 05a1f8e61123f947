/*
 * Builds an EventData from a server JSON node, alongside plain record classes for event state. The
 * constructor clears its fields, reads the event index and looks up that entry in EventPlanTable.
 * It then walks the "datas" array and sends each entry, by its type code, to inline parsing or to
 * ParseMissions and ParsePoints. Attendance, booster and mode entries each fill one field, so the
 * last one of a kind wins, while missions, points and shops accumulate in lists. HasEvent and
 * IsInPeriod query the parsed result.
 */
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class DataList
{
    public List<ItemData> Items = new List<ItemData>();
}
public class TimeRecord
{
    public long time;
}
public class IndexCount
{
    public int index;
    public int count;
}
public class GainRecord
{
    public long time;
    public int gainCount;
}
public class SlotRecord
{
    public int index;
    public int slot;
    public bool IsDone;
}
/// <summary>
/// shopGroupIndex, ShopIndex and ShopGroupID all return GroupId; shopType returns Category,
/// groupIndex returns Level and priority returns Flag. Writing a backing field therefore changes
/// its aliases, while Grade and time have no alias.
/// </summary>
public class BoosterEntry
{
    public int GroupId;
    public SystemCheck Config;
    public int shopGroupIndex => GroupId;
    public int ShopIndex => GroupId;
    public int ShopGroupID => GroupId;
    public StageKind shopType => Category;
    public int groupIndex => Level;
    public int priority => Flag;
    public StageKind Category;
    public int Level;
    public int Grade;
    public int Flag;
    public long time;
}
public class ModeEventData
{
    public int GroupIndex;
    public PopupKind EventType;
    /// <summary>
    /// Keyed by each mode entry's idx and filled with Add, so a repeated idx within one modeData
    /// array throws ArgumentException.
    /// </summary>
    public Dictionary<int, StateRecord> Entries = new Dictionary<int, StateRecord>();
}
public class ShopEntry
{
    public PopupKind EventType;
    public ShopData shop;
}
public class ConditionValue
{
    public int curValue;
    public int minValue;
    public int maxValue;
    public bool IsCleared;
}
public class EventData
{
    public EventHeader Header;
    public TimedSlot Attendance;
    public BoosterData boosterData;
    public ModeEventData modeData;
    public List<MissionData> Missions = new List<MissionData>();
    public List<PointData> Points = new List<PointData>();
    public List<ShopEntry> Shops = new List<ShopEntry>();

    /// <summary>
    /// Expects "idx" and a "datas" array. The idx must exist in EventPlanTable, because
    /// Header.EventKind is copied from that entry's Size.
    /// </summary>
    public EventData(Json.JSONNode pJsonNode)
    {
        // Reset must run first because it creates the Header that Index is written into next.
        Reset();

        Header.Index = pJsonNode["idx"].AsInt;
        EventInfo eventInfo = Singleton<EventPlanTable>.Instance.GetById(Header.Index);
        Header.EventKind = eventInfo.Size;
        JsonArray dataArray = pJsonNode["datas"].AsArray;
        Json.JSONNode dataNode = null;
        PopupKind eventType;
        for (int i = 0; i < dataArray.Count; i++)
        {
            dataNode = dataArray[i];
            eventType = (PopupKind)dataNode["type"].AsInt;
            switch (eventType)
            {
                case PopupKind.Attendance:
                    // Each attendance entry builds a new TimedSlot, so a second one in "datas"
                    // replaces the first; booster and mode entries behave the same way.
                    Attendance = new TimedSlot();
                    Attendance.Target = eventType;
                    Attendance.Id = dataNode["groupIdx"].AsInt;
                    Attendance.Count = dataNode["attendance"].AsInt;
                    // The time arrives as a string; a missing or non-numeric value makes
                    // long.Parse throw, which aborts the whole constructor.
                    Attendance.time = long.Parse((string)dataNode["time"]);
                    break;

                case PopupKind.Booster:
                    Json.JSONNode boosterNode = dataNode["boosterData"];
                    boosterData = new BoosterData();
                    boosterData.index = boosterNode["idx"].AsInt;
                    boosterData.EventType = eventType;
                    boosterData.Usage = (ItemUsage)boosterNode["type"].AsInt;
                    boosterData.RangeIndex = boosterNode["SystemCheckRangeIdx"].AsInt;
                    boosterData.ValueKind = (ValueMode)boosterNode["valueType"].AsInt;
                    boosterData.Value = boosterNode["value"].AsInt;
                    break;

                case PopupKind.ModeEvent:
                    Json.JSONNode modeNode = dataNode["modeData"];
                    modeData = new ModeEventData();
                    modeData.EventType = eventType;
                    modeData.GroupIndex = modeNode["groupIdx"].AsInt;
                    JsonArray modeArray = modeNode["datas"].AsArray;
                    for (int j = 0; j < modeArray.Count; j++)
                    {
                        StateRecord stateRecord = new StateRecord();
                        modeData.Entries.Add(modeArray[j]["idx"].AsInt, stateRecord);
                        EventTable eventTable = Singleton<EventTableManager>.Instance.Get(modeArray[j]["idx"].AsInt);
                        // Id is taken from the EventTableManager row for this idx rather than
                        // straight from JSON, so that idx must exist in the table.
                        stateRecord.Id = eventTable.Index;
                        stateRecord.state = modeArray[j]["state"].AsInt;
                    }
                    break;

                case PopupKind.Mission:
                    ParseMissions(dataNode);
                    break;

                case PopupKind.Point:
                    ParsePoints(dataNode);
                    break;

                case PopupKind.Shop:
                    ShopEntry shopEntry = new ShopEntry();
                    // Every shop entry is appended, so several shops can coexist; ShopData parses
                    // its own "shopData" subnode.
                    Shops.Add(shopEntry);
                    shopEntry.EventType = eventType;
                    shopEntry.shop = new ShopData(dataNode["shopData"]);
                    break;

                default:
                    // An unknown type code is not fatal: an EnumSetting error is reported and the
                    // loop moves on to the next entry.
                    string message = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", eventType.GetType(), eventType);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                    break;
            }
        }
    }

    void Reset()
    {
        Header = new EventHeader();
        Attendance = null;
        boosterData = null;
        modeData = null;
        Missions.Clear();
        Points.Clear();
        Shops.Clear();
    }

    /// <summary>
    /// Appends one MissionData per "missionDatas" element, each with one ConditionValue per element
    /// of its "conditions" array, in JSON order. An empty array leaves Missions untouched.
    /// </summary>
    void ParseMissions(Json.JSONNode missionNode)
    {
        JsonArray missionArray = missionNode["missionDatas"].AsArray;
        if (missionArray.Count == 0)
        {
            return;
        }
        Json.JSONNode missionItem = null;
        JsonArray conditionArray = null;
        Json.JSONNode conditionItem = null;
        MissionData mission = null;
        ConditionValue condition = null;
        for (int i = 0; i < missionArray.Count; i++)
        {
            mission = new MissionData();
            Missions.Add(mission);
            missionItem = missionArray[i];
            mission.index = missionItem["idx"].AsInt;
            mission.GroupId = missionItem["groupIdx"].AsInt;
            mission.Condition = (SequenceMode)missionItem["type"].AsInt;
            mission.missionOrder = missionItem["missionOrder"].AsInt;
            mission.IsLocked = missionItem["complete"].AsBool;
            conditionArray = missionItem["conditions"].AsArray;
            for (int j = 0; j < conditionArray.Count; j++)
            {
                condition = new ConditionValue();
                mission.Targets.Add(condition);
                conditionItem = conditionArray[j];
                condition.curValue = conditionItem["curValue"].AsInt;
                condition.minValue = conditionItem["minValue"].AsInt;
                condition.maxValue = conditionItem["maxValue"].AsInt;
                condition.IsCleared = conditionItem["clear"].AsBool;
            }
        }
    }

    /// <summary>
    /// Appends one PointData per "pointDatas" element. useType decides which fields are read:
    /// Collect reads collect progress and two flags, Exchange puts curExchange in Progress and
    /// maxExchange in Level, and Random reads nothing beyond index, group and mode.
    /// </summary>
    void ParsePoints(Json.JSONNode pointNode)
    {
        JsonArray pointArray = pointNode["pointDatas"].AsArray;
        if (pointArray.Count == 0)
        {
            return;
        }
        Json.JSONNode pointItem = null;
        PointData point = null;
        for (int i = 0; i < pointArray.Count; i++)
        {
            point = new PointData();
            Points.Add(point);
            pointItem = pointArray[i];
            point.index = pointItem["idx"].AsInt;
            point.GroupId = pointItem["groupIdx"].AsInt;
            point.Condition = (ExchangeMode)pointItem["useType"].AsInt;
            switch (point.Condition)
            {
                case ExchangeMode.Collect:
                    point.curCollectPoint = pointItem["curCollectPoint"].AsInt;
                    point.maxCollectPoint = pointItem["maxCollectPoint"].AsInt;
                    point.IsCollected = pointItem["collectClear"].AsBool;
                    point.IsRewarded = pointItem["complete"].AsBool;
                    break;
                case ExchangeMode.Random:
                    break;
                case ExchangeMode.Exchange:
                    point.Progress = pointItem["curExchange"].AsInt;
                    point.Level = pointItem["maxExchange"].AsInt;
                    break;
                default:
                    // An unrecognised useType still leaves the PointData in Points, with only
                    // index, group and mode set.
                    string message = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", point.Condition.GetType(), point.Condition);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Checks kinds in a fixed order (attendance, booster, mode, missions, points, shops) and
    /// answers from the first one present. If Attendance is set, asking for Shop returns
    /// Attendance.Target == Shop, even when Shops is filled. Returns false when nothing was parsed.
    /// </summary>
    public bool HasEvent(PopupKind eventType)
    {
        PopupKind pGameEventType = eventType;

        if (Attendance != null)
        {
            return Attendance.Target == pGameEventType;
        }

        if (boosterData != null)
        {
            return boosterData.EventType == pGameEventType;
        }

        if (modeData != null)
        {
            return modeData.EventType == pGameEventType;
        }

        if (Missions.Count != 0)
        {
            // Missions and points match on their Reward field; shops match on EventType.
            return Missions.FindIndex((MissionData x) => { return x.Reward == pGameEventType; }) != -1;
        }

        if (Points.Count != 0)
        {
            return Points.FindIndex((PointData x) => { return x.Reward == pGameEventType; }) != -1;
        }

        if (Shops.Count != 0)
        {
            return Shops.FindIndex((ShopEntry x) => { return x.EventType == pGameEventType; }) != -1;
        }

        return false;
    }

    /// <summary>
    /// Start and end are parsed from the plan entry's Title and Label on every call, and an
    /// unparsable string throws FormatException. The window is half-open: with start 10:00 and end
    /// 12:00, a now of 10:00 is inside and 12:00 is not.
    /// </summary>
    public bool IsInPeriod(DateTime now)
    {
        EventInfo eventInfo = Singleton<EventPlanTable>.Instance.GetById(Header.Index);
        DateTime startTime = DateTime.Parse(eventInfo.Title);
        DateTime endTime = DateTime.Parse(eventInfo.Label);
        if (startTime.Ticks <= now.Ticks && now.Ticks < endTime.Ticks)
        {
            return true;
        }
        return false;
    }
}
/// <summary>
/// NextTime, EndTime and endTime all read the single time field, and setting NextTime writes it, so
/// all of them always agree.
/// </summary>
public class IndexTime
{
    public int index;
    public long time;
    public long NextTime { get => time; set => time = value; }
    public long EndTime => time;
    public long endTime => time;
}
