/*
 * Builds and starts a test battle from inspector settings. On Start it fixes the frame rate, loads
 * user data and tables, optionally attaches an FPS counter, registers two teams with
 * BattleTeamManager and then asks BattlePlayManager to enter the battle. One team comes from
 * BuildTeamJson, which turns the inspector companion list into entries with stats taken from the
 * companion table. The other comes from BuildTableJson, which looks up the chosen stage and hands
 * its groups to SettingEnemyData. Both builders produce the same shape (type, entry array, phase
 * array and user array, with all numbers written as strings), so BattleTeam.ParseTeam can read
 * either one.
 */
using System;
using System.Collections.Generic;
using JSON = Json.JSONNode;
using JSONObject = JsonObject;
using JSONArray = JsonArray;
using UnityEngine;
using PELRINEX;


public class TestBattleScene : MonoBehaviour
{
    /// <summary>
    /// Passed unchanged to EnterBattle. Because it is private and has no serialization attribute,
    /// the inspector cannot set it, so it stays false unless code changes it.
    /// </summary>
    private bool useServerResource = false;

    [Header("[전투 스피드]")]
    public Multiplier battleSpeed;

    [Header("[자동 전투]")]
    public bool autoBattle;

    [Header("[디버그 옵션]")]
    public bool debugOption;
    public bool isExtraOption;

    [Header("[FPS 표시]")]
    public bool showFps;
    /// <summary>
    /// Added under the first UIRoot only when showFps is set; a null value skips the FPS counter.
    /// </summary>
    public GameObject fpsCounterObject = null;

    /// <summary>
    /// For the player team, true spreads a summed speed across the companions. For the table team,
    /// true writes the entry's Luck column as its Speed instead of its Speed column.
    /// </summary>
    [Header("[Companion Stat Speed 계산 사용]")]
    public bool useCompanionSpeedCalc = true;

    [Header("[아군]")]
    public int playerLevel = 1;
    public TestBattleData allyTeamData = new TestBattleData();

    [Header("[커스텀 모드]")]
    public TestBattleData customTeamData = new TestBattleData();

    public List<int> selectedIndices = new List<int>();

    /// <summary>
    /// Used only by EnterBattle; the player team JSON always receives the literal 1 as its own
    /// subCompanionIndex.
    /// </summary>
    public int subCompanionIndex = 1;

    [Header("[테이블 모드]")]
    public ContentCategory tableMode = ContentCategory.Story;
    public int stageIndex = 1;


    void Start()
    {
        if (Application.targetFrameRate != 60)
        {
            Application.targetFrameRate = 60;
        }

        // User data and tables are loaded before the teams are built, because the builders read
        // CompanionTable, the stage tables and ElementTable through their singletons.
        Singleton<UserData2>.Instance.LoadData();
        TableDataLoader.ReloadAllTables();

        if (showFps && fpsCounterObject != null)
        {
            ActivationHelper.AddChild(UIRoot.list[0].gameObject, fpsCounterObject);
        }

        // The teams must be registered with BattleTeamManager before EnterBattle runs, so this
        // call comes first.
        SettingBattleTeamManager();

        BattlePlayManager.Instance.EnterBattle(useServerResource, tableMode, stageIndex, subCompanionIndex, battleSpeed, autoBattle);
    }


    void Update()
    {
    }


    void OnDestroy()
    {
        // Checking HasInstance first means teardown only touches a manager that already exists.
        if (BattlePlayManager.HasInstance)
        {
            BattlePlayManager.Instance.DestroySingleton();
        }
    }

    /// <summary>
    /// The JSON built from allyTeamData is parsed into the BattleTeam named enemy, and the stage
    /// JSON into the one named ally. SetTeams receives them in that order, so its first argument
    /// holds the inspector companions and its second holds the table team.
    /// </summary>
    void SettingBattleTeamManager()
    {
        BattleTeamManager.BattleTeam ally = new BattleTeamManager.BattleTeam();
        BattleTeamManager.BattleTeam enemy = new BattleTeamManager.BattleTeam();

        JSON enemyServerData = BuildTableJson(tableMode, stageIndex, useCompanionSpeedCalc);
        // The player level comes from the inspector, while the subCompanionIndex argument here is
        // the fixed value 1 rather than the field.
        JSON allySeverData = BuildTeamJson(PlayerKind.Pc, allyTeamData.companionDataList.ToArray(), playerLevel, 1, useCompanionSpeedCalc);

        enemy.ParseTeam(allySeverData);
        ally.ParseTeam(enemyServerData);

        BattleTeamManager.Instance.SetTeams(enemy, ally);
    }

    #region 서버 응답

    /// <summary>
    /// Two passes over the list: the first sums every companion's table Speed, and the second emits
    /// one "entry" per companion in list order. An empty list gives an empty entry array and a
    /// phase count of "0". Any index missing from CompanionTable fails wherever GetData fails.
    /// </summary>
    public static JSON BuildTeamJson(PlayerKind teamType, TestCompanionData[] companionDatumList, int Level, int subCompanionIndex, bool useSpeed)
    {
        // Example: companions with table speeds 100, 80 and 60 give a sumSpeed of 240, which the
        // speed branch below scales per position.
        int sumSpeed = 0;
        for (int j = 0; j < companionDatumList.Length; j++)
        {
            CompanionData2 data = Singleton<CompanionTable>.Instance.GetData(companionDatumList[j].index);
            sumSpeed += data.Speed;
        }

        JSONObject jsonObject = new JSONObject();

        jsonObject.Add("type", ((int)teamType).ToString());

        JSONArray entryArrayJSON = new JSONArray();
        jsonObject.Add("entry", entryArrayJSON);

        for (int j = 0; j < companionDatumList.Length; j++)
        {
            JSONObject entryJSON = new JSONObject();
            // Array items are appended with an empty key, so each entry's position follows the
            // companion order.
            entryArrayJSON.Add(string.Empty, entryJSON);

            int index = companionDatumList[j].index;
            CompanionData2 data = Singleton<CompanionTable>.Instance.GetData(index);

            entryJSON.Add("idx", index.ToString());
            entryJSON.Add("grade", ((int)data.Grade).ToString());

            JSONObject dataAJSON = new JSONObject();
            entryJSON.Add("data", dataAJSON);

            int level = companionDatumList[j].Level;

            dataAJSON.Add("Lv", level.ToString());

            // 기본속도
            if (useSpeed)
            {
                // Position j receives floor(sumSpeed × (1 − 0.1 × j)). With a sum of 240, j = 0
                // gets 240 and j = 5 gets 120. At j = 10 the factor reaches zero and the value
                // becomes 0, so earlier slots always get the higher speed.
                dataAJSON.Add("Speed", Mathf.FloorToInt((float)sumSpeed * (1 - 0.1f * j)).ToString());
            }
            else
            {
                dataAJSON.Add("Speed", data.Speed.ToString());
            }


            JSONObject stausJSON = new JSONObject();
            dataAJSON.Add("Status", stausJSON);

            // Each stat comes from Companion.CalculateStat using the companion index and the
            // inspector level, not from the raw table row.
            int maxHp = Companion.CalculateStat(CharacterStat.MaxHP, index, level);
            int attack = Companion.CalculateStat(CharacterStat.Atk, index, level);
            int critical = Companion.CalculateStat(CharacterStat.Critical, index, level);
            int criticalResist = Companion.CalculateStat(CharacterStat.CriticalDamage, index, level);
            int defense = Companion.CalculateStat(CharacterStat.Defence, index, level);
            int debuffResist = Companion.CalculateStat(CharacterStat.DamageReduce, index, level);
            int damageIncrease = Companion.CalculateStat(CharacterStat.Infect, index, level);
            int heal = Companion.CalculateStat(CharacterStat.Resist, index, level);

            // Status keys "1" to "8" hold the eight calculated values in the order computed above.
            // SettingEnemyData fills the same keys from table columns, so the two sources must
            // keep this key order aligned.
            stausJSON.Add(1.ToString(), maxHp.ToString());
            stausJSON.Add(2.ToString(), attack.ToString());
            stausJSON.Add(3.ToString(), critical.ToString());
            stausJSON.Add(4.ToString(), criticalResist.ToString());
            stausJSON.Add(5.ToString(), defense.ToString());
            stausJSON.Add(6.ToString(), debuffResist.ToString());
            stausJSON.Add(7.ToString(), damageIncrease.ToString());
            stausJSON.Add(8.ToString(), heal.ToString());

            JSONArray skillJSONObject = new JSONArray();
            dataAJSON.Add("Skill", skillJSONObject);

            // One skill is written per ListLength, reading SkillIndexes[k]. Every upgrade is "0".
            for (int k = 0; k < data.ListLength; k++)
            {
                JSONObject skillArrayJSON = new JSONObject();
                skillJSONObject.Add(string.Empty, skillArrayJSON);

                int skillUpgrade = 0;

                skillArrayJSON.Add("idx", data.SkillIndexes[k].ToString());
                skillArrayJSON.Add("upgrade", skillUpgrade.ToString());
            }
        }

        JSONArray phaseJSON = new JSONArray();
        jsonObject.Add("phase", phaseJSON);
        // The player team is a single phase whose size is the number of companions.
        phaseJSON.Add(string.Empty, companionDatumList.Length.ToString());

        JSONArray userJSON = new JSONArray();
        jsonObject.Add("user", userJSON);

        // A single user object carries the level and subCompanionIndex for the whole team.
        JSONObject userArrayJSON = new JSONObject();
        userJSON.Add(string.Empty, userArrayJSON);

        userArrayJSON.Add("level", Level.ToString());
        userArrayJSON.Add("subCompanionIndex", subCompanionIndex.ToString());

        return jsonObject;
    }

    /// <summary>
    /// Chooses the stage table by category and fetches the row for stageNum. Each case passes that
    /// row's list of CountPair groups to SettingEnemyData, which fills jsonObject in place.
    /// </summary>
    public static JSON BuildTableJson(ContentCategory testTableMode, int stageNum, bool useSpeed)
    {
        JSONObject jsonObject = new JSONObject();

        switch (testTableMode)
        {
            case ContentCategory.Story:
                {
                    StoryStageData data = Singleton<StageRepository>.Instance.GetData(stageNum);

                    SettingEnemyData(ref jsonObject, data.Rewards, useSpeed);
                }
                break;

            case ContentCategory.Element:
                {
                    ElementStageData data = Singleton<ElementTable2>.Instance.GetData(stageNum);

                    SettingEnemyData(ref jsonObject, data.Upgrades, useSpeed);
                }
                break;

            case ContentCategory.SubStory:
                {
                    SaveRecord data = Singleton<SubStoryTable>.Instance.GetData(stageNum);

                    SettingEnemyData(ref jsonObject, data.Groups, useSpeed);
                }
                break;

            default:
                {
                    // The error is reported and string.Empty is returned through its implicit
                    // conversion to a JSON node, so the caller gets no team object to parse.
                    string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", testTableMode.GetType().Name, testTableMode);
                    ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);

                    return string.Empty;
                }
        }

        return jsonObject;
    }

    /// <summary>
    /// Makes three passes over the same group list, fetching each group's ElementTable row every
    /// time. The first pass flattens all group entries into one "entry" array, the second writes
    /// one phase count per group, and the third writes one user object per group. An empty list
    /// yields empty arrays.
    /// </summary>
    static void SettingEnemyData(ref JSONObject jsonObject, List<CountPair> charactersDatumList, bool useSpeed)
    {
        // Table teams are always typed "3", whereas BuildTeamJson writes the numeric value of the
        // given PlayerKind.
        jsonObject.Add("type", 3.ToString());

        JSONArray entryArrayJSON = new JSONArray();
        jsonObject.Add("entry", entryArrayJSON);

        for (int i = 0; i < charactersDatumList.Count; i++)
        {
            CountPair charactersDatum = charactersDatumList[i];

            ClassLevelTable characterTableMergeDatum = Singleton<ElementTable>.Instance.GetData(charactersDatum.Current);

            for (int j = 0; j < characterTableMergeDatum.Count; j++)
            {
                ClassLevelEntry characters = characterTableMergeDatum.Entries[j];
                // The companion row is used only for skill indexes; every other value comes from
                // the table entry.
                CompanionData2 companionData = Singleton<CompanionTable>.Instance.GetData(characters.index);

                JSONObject entryJSON = new JSONObject();
                entryArrayJSON.Add(string.Empty, entryJSON);

                entryJSON.Add("idx", characters.index.ToString());
                entryJSON.Add("grade", ((int)characters.Grade).ToString());

                JSONObject dataAJSON = new JSONObject();
                entryJSON.Add("data", dataAJSON);

                dataAJSON.Add("Lv", characters.level.ToString());

                if (useSpeed)
                {
                    // With useSpeed on, the Luck column is written as the Speed value.
                    dataAJSON.Add("Speed", characters.Luck.ToString());
                }
                else
                {
                    dataAJSON.Add("Speed", characters.Speed.ToString());
                }

                JSONObject stausJSON = new JSONObject();
                dataAJSON.Add("Status", stausJSON);

                stausJSON.Add(1.ToString(), characters.BaseStat.ToString());
                stausJSON.Add(2.ToString(), characters.Attack.ToString());
                stausJSON.Add(3.ToString(), characters.Critical.ToString());
                stausJSON.Add(4.ToString(), characters.Bonus.ToString());
                stausJSON.Add(5.ToString(), characters.Defense.ToString());
                stausJSON.Add(6.ToString(), characters.Evasion.ToString());
                stausJSON.Add(7.ToString(), characters.Range.ToString());
                stausJSON.Add(8.ToString(), characters.MinLevel.ToString());

                JSONArray skillJSONObject = new JSONArray();
                dataAJSON.Add("Skill", skillJSONObject);

                // The skill count is the entry's MaxLevel, and each index is read from the
                // companion's SkillIndexes at the same position. Every upgrade is "0".
                for (int k = 0; k < characters.MaxLevel; k++)
                {
                    JSONObject skillArrayJSON = new JSONObject();
                    skillJSONObject.Add(string.Empty, skillArrayJSON);

                    int skillUpgrade = 0;

                    skillArrayJSON.Add("idx", companionData.SkillIndexes[k].ToString());
                    skillArrayJSON.Add("upgrade", skillUpgrade.ToString());
                }
            }
        }

        // Example: two groups with 3 and 2 entries produce 5 objects in "entry" and a phase array
        // of "3","2", so phase counts slice the flat entry list in order.
        JSONArray phaseJSON = new JSONArray();
        jsonObject.Add("phase", phaseJSON);

        for (int i = 0; i < charactersDatumList.Count; i++)
        {
            CountPair charactersDatum = charactersDatumList[i];

            ClassLevelTable characterTableMergeDatum = Singleton<ElementTable>.Instance.GetData(charactersDatum.Current);

            phaseJSON.Add(string.Empty, characterTableMergeDatum.Count.ToString());
        }

        JSONArray userJSON = new JSONArray();
        jsonObject.Add("user", userJSON);

        // Each group contributes one user object, holding its Rank as "level" and its Slots as
        // "subCompanionIndex".
        for (int i = 0; i < charactersDatumList.Count; i++)
        {
            CountPair charactersDatum = charactersDatumList[i];

            ClassLevelTable characterTableMergeDatum = Singleton<ElementTable>.Instance.GetData(charactersDatum.Current);

            JSONObject userArrayJSON = new JSONObject();
            userJSON.Add(string.Empty, userArrayJSON);

            userArrayJSON.Add("level", characterTableMergeDatum.Rank.ToString());
            userArrayJSON.Add("subCompanionIndex", characterTableMergeDatum.Slots.ToString());
        }
    }
    #endregion

    [System.Serializable]
    public class TestBattleData
    {
        /// <summary>
        /// A capacity of 5 is only an initial size; the list can hold any number of companions.
        /// </summary>
        public List<TestCompanionData> companionDataList = new List<TestCompanionData>(5);

        public TestBattleData()
        {
        }
    }

    [System.Serializable]
    public class TestCompanionData
    {
        public int index;
        /// <summary>
        /// The 1–50 limit applies only in the inspector; values set from code are not clamped.
        /// </summary>
        [Range(1, 50)] public int Level;
    }
}
