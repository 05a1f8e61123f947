/*
 * Builds the ally and enemy teams for a skill damage test battle from rows of the skill table,
 * then starts the battle. Start loads user data and tables, registers both teams with
 * BattleTeamManager, and only then calls EnterBattle. BuildTeamData turns one table row into a
 * JSON object with "type", "entry", "phase" and "user" parts and hands it to ParseTeam. Inspector
 * flags choose battle speed, auto battle, play count and whether companion speeds come from the
 * table or are derived from the team's speed total.
 */
using PELRINEX;
using PELRINEX.Libs;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 스킬 데미지 테스트 할수 있는 씬객체
/// </summary>
public class TestSkillScene : MonoBehaviour
{
    /// <summary>
    /// One companion entry as stored in a battle table row; BuildTeamData copies its fields one to
    /// one into the "entry" JSON.
    /// </summary>
    [System.Serializable]
    public class TestCompanionData
    {
        public int                          companionIndex      ;
        public ItemRarity                   companionGradeType  ;
        public int                          companionLevel      ;
        public int                          companionSpeed      ;
        public CompanionStatData            statData = new CompanionStatData();
        public List<UpgradeStateData>       skillDataList = new List<UpgradeStateData>();
    }

    /// <summary>
    /// Chooses which skill table row builds a team and supplies the values written into the team's
    /// "user" array.
    /// </summary>
    [System.Serializable]
    public class TestBattleData
    {
        public int tableIndex;
        public int userLevel            = 1;            // 유저 레벨
        public int subCompanionIndex    = 1;            // 서브 컴패니언 인덱스
    }

    [Header("[전투 스피드]")]
    public Multiplier                                BattleSpeedSetting;

    [Header("[자동 전투]")]
    public bool                                      AutoBattle      = false;
    [Header("[Companion Stat Speed 계산 사용]")]
    public bool                                      CalculateCompanionSpeed = true;
    [Header("[아군]")]
    public TestBattleData                            AllyData        = new TestBattleData();
    [Header("[적군]")]
    public TestBattleData                            EnemyData       = new TestBattleData();

    [Header("")]
    public int                                       PlayCount       = 1;
    [Header("[테이블 모드]")]
    private ContentCategory                          contentCategory = ContentCategory.Story;
                                       
    private int                                      stageIndex      = 1;

    // Start is called before the first frame update
    void Start()
    {
        // User data and all tables are loaded before the skill table, whose rows the factory
        // creates as BattleTable objects.
        Singleton<UserData2>.Instance.Load();
        TableDataLoader.ReloadAllTables();
        AssetLoader.LoadTableFromResources(nameof(TestSkillScene), Singleton<SkillTable>.Instance, new AssetLoader.TableFactory(() =>
        {
            return new BattleTable();
        }));

        // Teams are set on BattleTeamManager before EnterBattle is called.
        SetupTeams();
        BattlePlayManager.Instance.EnterBattle(false, contentCategory, stageIndex, PlayCount, BattleSpeedSetting, AutoBattle);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnDestroy()
    {
        // Checked first so teardown runs only when a battle manager exists.
        if (BattlePlayManager.HasInstance)
        {
            BattlePlayManager.Instance.DestroySingleton();
        }
    }

    private void SetupTeams()
    {
        // Both teams start empty and are filled in place by BuildTeamData through ref.
        BattleTeamManager.BattleTeam battleTeamData_Pc      = new BattleTeamManager.BattleTeam();
        BattleTeamManager.BattleTeam battleTeamData_Mall    = new BattleTeamManager.BattleTeam();

        BuildTeamData(ref battleTeamData_Mall, PlayerKind.Monster   , EnemyData );
        BuildTeamData(ref battleTeamData_Pc  , PlayerKind.Pc        , AllyData  );

        BattleTeamManager.Instance.SetTeams(battleTeamData_Pc, battleTeamData_Mall);
    }

    void BuildTeamData(ref BattleTeamManager.BattleTeam battleTeamData, PlayerKind battleTeamType, TestBattleData pcData)
    {
        BattleTable             battleTableData     = Singleton<SkillTable>.Instance.GetData(pcData.tableIndex);
        int                     totalSpeed          = 0;

        // Sum of every companion's table speed in the row; it is used only when
        // CalculateCompanionSpeed is on.
        for (int i = 0; i < battleTableData.companionDataList.Count; i++)
        {
            totalSpeed += battleTableData.companionDataList[i].companionSpeed;
        }

        JsonObject fullSet = new JsonObject();
        fullSet.Add("type", ((int)battleTeamType).ToString());

        JsonArray companionArray = new JsonArray();
        fullSet.Add("entry", companionArray);

        for (int i = 0; i < battleTableData.companionDataList.Count; i++)
        {
            JsonObject companion = new JsonObject();
            // Each companion is added with an empty key as an array element and filled afterwards.
            companionArray.Add(string.Empty, companion);

            TestCompanionData testCompanionData = battleTableData.companionDataList[i];

            companion.Add("idx"  , testCompanionData.companionIndex       .ToString());
            companion.Add("grade", ((int)testCompanionData.companionGradeType).ToString());

            JsonObject data = new JsonObject();
            companion.Add("data", data);
            data.Add("Lv", testCompanionData.companionLevel.ToString());

            if (CalculateCompanionSpeed)
            {
                // Each later slot gets 10% less of the team total, floored; with a total of 105,
                // the first companion gets 105 and the second gets floor(94.5) = 94.
                data.Add("Speed", (Mathf.FloorToInt(totalSpeed * (1f - (i * 0.1f)))).ToString());
            }
            else
            {
                data.Add("Speed", testCompanionData.companionSpeed.ToString());
            }

            JsonObject statBox = new JsonObject();
            data.Add("Status", statBox);
            CompanionStatData compStat = testCompanionData.statData;

            // Stat keys are numeric and not in field order, so each key stays paired with the
            // field written next to it.
            statBox.Add(1.ToString(), compStat.maxHP          .ToString());
            statBox.Add(2.ToString(), compStat.atk            .ToString());
            statBox.Add(5.ToString(), compStat.defence        .ToString());
            statBox.Add(3.ToString(), compStat.critical       .ToString());
            statBox.Add(8.ToString(), compStat.resist         .ToString());
            statBox.Add(7.ToString(), compStat.infect         .ToString());
            statBox.Add(6.ToString(), compStat.damageReduce   .ToString());
            statBox.Add(4.ToString(), compStat.criticalDamage .ToString());

            JsonArray skillBox = new JsonArray();
            data.Add("Skill", skillBox);
            List<UpgradeStateData> skillDataDBList = testCompanionData.skillDataList;

            for (int j = 0; j < skillDataDBList.Count; j++)
            {
                JsonObject skillElement = new JsonObject();
                skillBox.Add(string.Empty, skillElement);
                // "idx" is written from the Level field and "upgrade" from upgradeStep.
                skillElement.Add("idx"                  , skillDataDBList[j].Level.ToString());
                skillElement.Add("upgrade"              , skillDataDBList[j].upgradeStep.ToString());
            }
        }

        JsonArray array = new JsonArray();
        fullSet.Add("phase", array);
        // The phase array has one element, the row's companion count.
        array.Add(string.Empty, battleTableData.companionDataList.Count.ToString());

        JsonArray user = new JsonArray();
        fullSet.Add("user", user);

        JsonObject userLvl = new JsonObject();
        // The user array holds a single object with the level and sub companion index from pcData.
        user.Add(string.Empty, userLvl);
        userLvl.Add("level"             , pcData.userLevel.ToString()           );
        userLvl.Add("subCompanionIndex" , pcData.subCompanionIndex.ToString()   );

        // ParseTeam reads the finished JSON into the team passed by the caller.
        battleTeamData.ParseTeam(fullSet);
    }
}
