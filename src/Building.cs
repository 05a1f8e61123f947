/*
 * Holds one factory building's state parsed from a JSON node: its type and level, an optional
 * essence section and an optional element stone section. CalculateStoredAmount combines the
 * essence timestamp with the level's hourly output and storage cap from BuildingTable to estimate
 * how much essence has accumulated.
 */
using Json;
using UnityEngine;

/// <summary>
/// 유저 공장의 건물이 업그레이드나 구매시 사용되는 정보 구조체
/// </summary>
public class Building 
{
    /// <summary>
    /// 건물의 타입 정보 구조체
    /// </summary>
    public BuildingState State;

    /// <summary>
    /// 결정체 건물의 정보 구조체
    /// </summary>
    public EssenceData Essence;

    /// <summary>
    /// 원소석 건물의 정보 구조체
    /// </summary>
    public GainRecord ElementStone;

    /// <summary>
    /// Every alias returns the same State object, so a change made through any of them is visible
    /// through all of them.
    /// </summary>
    public BuildingState Data => State;
    public BuildingState data => State;
    public BuildingState info => State;
    public BuildingState Info => State;
    public BuildingState m_Build => State;
    public BuildingState m_agingBuilding => State;
    public BuildingState BuildingUpgradeClassData => State;
    public BuildingState buildingTable => State;

    public Building(JSONNode pJsonNode)
    {
        // This must run first because the assignments below write into the fields of these
        // objects.
        InstantiateMember();

        State.BuildingType = (TownFacility)pJsonNode["type"].AsInt;
        State.level = pJsonNode["level"].AsInt;

        // Both sections are optional; when one is missing, its object keeps the values it was
        // constructed with.
        JSONNode essenceJsonNode = pJsonNode["essence"];
        if(essenceJsonNode != null)
        {
            Essence.time = long.Parse(essenceJsonNode["time"]);
            Essence.BuildingCurrentStorage = essenceJsonNode["storage"].AsInt;
        }

        JSONNode elementStoneJsonNode = pJsonNode["elementStone"];
        if (elementStoneJsonNode != null)
        {
            ElementStone.time = long.Parse(elementStoneJsonNode["time"]);
            ElementStone.gainCount = elementStoneJsonNode["gainCount"].AsInt;
        }
    }

    /// <summary>
    /// Member 변수 메모리 할당
    /// </summary>
    private void InstantiateMember()
    {
        State = new BuildingState();
        Essence = new EssenceData();
        ElementStone = new GainRecord();
    }

    public int CalculateStoredAmount()
    {
        BuildingLevel buildingLevel = Singleton<BuildingTable>.Instance.GetBuildingLevel(State.BuildingType, State.level);

        int amassCount = 0;
        // A zero timestamp means there is no essence record, and the result is 0.
        if (Essence.time != 0)
        {
            LevelEffect outputPerHour = null;
            LevelEffect maxStorage = null;
            for (int i = 0; i < buildingLevel.EffectCount; i++)
            {
                switch (buildingLevel.effects[i].Kind)
                {
                    case BuildingStat.OutputPerHour:
                        outputPerHour = buildingLevel.effects[i];
                        break;
                    case BuildingStat.MaxStorage:
                        maxStorage = buildingLevel.effects[i];
                        break;
                }
            }

            // Essence.time is a millisecond offset from UserData2.baseDateTime.
            System.DateTime lastGetTime = UserData2.baseDateTime.AddMilliseconds(Essence.time);

            System.TimeSpan timeSpanFromLastGetReward = UserData2.GetNowDateTime() - lastGetTime;

            // Elapsed hours times output per hour, floored, plus the stored amount, capped at max
            // storage. For example, 120 per hour over 90 minutes gives 180; with 20 stored that
            // makes 200, and a cap of 150 returns 150.
            amassCount = Mathf.FloorToInt(outputPerHour.value * ((float)timeSpanFromLastGetReward.TotalSeconds / 3600f));
            amassCount += Essence.BuildingCurrentStorage;
            amassCount = Mathf.Min(amassCount, maxStorage.value);
        }

        return amassCount;
    }
}
