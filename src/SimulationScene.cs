/*
 * Runs batch battle simulations from a simulator table and writes their outcomes to a
 * tab-separated text file. After Start loads the tables, EnqueueCoroutine launches a coroutine
 * that walks every table row and repeats each row's battle RepeatCount times. For each battle it
 * builds both teams as JSON from the group tables, then steps a phase state machine until one side
 * wins. Each finished battle appends a record holding the win flag, turn count and five HP slots
 * per side, and the whole list is written once every row has finished. The start, stop and destroy
 * paths share the record list, the coroutine handle and a static method queue, and each of them
 * resets these.
 */
using PELRINEX.Libs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SimulationScene : MonoBehaviour
{
    public enum ScenePhase
    {
        StageEnter,
        PhaseStart,
        PhaseUpdate,
        PhaseEnd,
        Victory,
        Defeat,
    }

    /// <summary>
    /// Current step of the per-battle state machine. The loop resets it to StageEnter before every
    /// battle, and only Victory or Defeat end a battle.
    /// </summary>
    private ScenePhase m_state = ScenePhase.PhaseStart;
    /// <summary>
    /// True from the coroutine's first step until its final file write. StopSimulation also clears
    /// it when a run is cut short.
    /// </summary>
    public bool isExecuteSimulation { get; private set; }

    //테이블에서 읽어온 데이터를 기반으로 검사돌리기
    //총 횟수(Repeat), 팀 구성, 시뮬 결과 기록.
    //----------------------------------------------
    //기록 할 내용
    //1 전투양식 index (행 index)
    //2 반복 횟수  index
    //3 승패
    //4 턴 카운트
    //5 팀 캐릭터 체력 
    //----------------------------------------------

    [Header("[화면 출력]")]
    public bool ShowScreenOutput = false;
    public bool ExtraOutputEnabled = false;
    public bool LogBattleEvents = false;

    [Header("[테이블 모드 (추가 고려)]")]
    ContentCategory battleMode = ContentCategory.Story;

    int bootType = 1;

    [Header("[Companion Stat Speed 계산 사용]")]
    public bool UseCompanionSpeedCalc = false;

    /// <summary>
    /// Real-time budget in seconds that the loop may spend on battle steps before it yields a
    /// frame. With 1.0, steps run without pause until a second has passed, and then one frame goes
    /// to the engine.
    /// </summary>
    [Range(0.1f, 20.0f)]
    [Header("[return 대기 시간]")]
    public float ReturnWaitSeconds = 1.0f;

    /// <summary>
    /// One row of the output file, filled after a battle ends. Each HP list always ends up with
    /// exactly HpSlotCount entries.
    /// </summary>
    public class BattleResultRecord
    {
        public int BattleIndex;
        public int RepeatCount;
        public bool Victory2;
        public int TurnCount;
        
        public List<int> FirstGroupHp = new List<int>();   //최대 5명.
        public List<int> SecondGroupHp = new List<int>();  //최대 5명.
        public const int HpSlotCount = 5;
    }
    /// <summary>
    /// Collects one record per finished battle across all rows. It is cleared only when a run is
    /// started or stopped, not after the file is written.
    /// </summary>
    List<BattleResultRecord> resultRecords = new List<BattleResultRecord>();

    readonly string ResultDataSaveDir = "Simulation Result Data";
    readonly string ResultSaveText = "Simulation Result";

    IEnumerator simulationLoop;
    IEnumerator currentState;

    /// <summary>
    /// Static, so every instance of this scene shares it. Any code may enqueue through
    /// SetInGameMethod, and the start, stop and destroy paths empty it.
    /// </summary>
    private static Queue<IEnumerator> InGameMethodQueue = new Queue<IEnumerator>();

    private void Start()
    {
        isExecuteSimulation = false;

        InitializeSimulator();
    }
    private void Update()
    {
    }
    /// <summary>
    /// Tears down the battle singletons this scene used, so that a later scene does not inherit
    /// their state.
    /// </summary>
    private void OnDestroy()
    {
        if (BattlePlayManager.HasInstance)
            BattlePlayManager.Instance.DestroySingleton();

        if (BattlePhaseManager.HasInstance)
            BattlePhaseManager.Instance.DestroySingleton();

        if (BattleTeamManager.HasInstance)
            BattleTeamManager.Instance.DestroySingleton();

        InGameMethodQueue.Clear();
    }

    /// <summary>
    /// Builds both teams for one simulator row. The first group is built as player characters and
    /// the second as monsters, each from a group index stored in the row, with level 1 and sub
    /// companion index 1. The parsed teams are then handed to the team manager.
    /// </summary>
    private void SetData(int tableIndex)
    {
        BattleSimulatorData value = Singleton<BattleSimulatorTable>.Instance.Get(tableIndex);

        BattleTeamManager.BattleTeam BTM_SecondGroup = new BattleTeamManager.BattleTeam();
        BattleTeamManager.BattleTeam BTM_FirstGroup = new BattleTeamManager.BattleTeam();
        
        Json.JSONNode FirstGroup = BuildStageJson(PlayerKind.Pc, new int[] { value.FirstGroupType }, 1, 1);
        Json.JSONNode SecondGroup = BuildStageJson(PlayerKind.Monster, new int[] { value.SecondGroupType }, 1, 1);
        BTM_FirstGroup.ParseTeam(FirstGroup);
        BTM_SecondGroup.ParseTeam(SecondGroup);

        BattleTeamManager.Instance.SetTeams(BTM_FirstGroup, BTM_SecondGroup);
    }
    /// <summary>
    /// Serializes one side into the JSON shape that ParseTeam reads: type, an entry array with one
    /// object per group member, a phase array with each group's member count, and a user array with
    /// one level object. Every value is written as a string. For example, a list holding one group
    /// of three members yields three entry objects and phase ["3"].
    /// </summary>
    public Json.JSONNode BuildStageJson(PlayerKind type, int[] list, int iLv, int subCompanionIndex)
    {
        JsonObject root = new JsonObject();
        root.Add("type", ((int)type).ToString());

        JsonArray jArrayResult = new JsonArray();
        root.Add("entry", jArrayResult);

        for (int i = 0; i < list.Length; ++i)
        {
            ClassLevelTable compData = Singleton<ElementTable>.Instance.GetData(list[i]);

            for (int j = 0; j < compData.Count; j++)
            {
                ClassLevelEntry companion = compData.Entries[j];
                CompanionData2 CompD = Singleton<CompanionTable>.Instance.GetData(companion.index);

                JsonObject companionArray = new JsonObject();
                jArrayResult.Add(string.Empty, companionArray);
                companionArray.Add("idx", companion.index.ToString());
                companionArray.Add("grade", ((int)companion.Grade).ToString());

                JsonObject companionDetail = new JsonObject();
                companionArray.Add("data", companionDetail);
                companionDetail.Add("Lv", companion.level.ToString());

                // When UseCompanionSpeedCalc is on, the Speed field takes the entry's Luck value
                // instead of its Speed value.
                if(UseCompanionSpeedCalc)
                    companionDetail.Add("Speed", companion.Luck.ToString());
                else
                    companionDetail.Add("Speed", companion.Speed.ToString());

                // Status keys are the integer values of the stat enum written as strings, so the
                // parser can map each value back to its stat.
                JsonObject jStatus = new JsonObject();
                companionDetail.Add("Status", jStatus);
                jStatus.Add(((int)ECompanionStat.AttackPower).ToString(), companion.Attack.ToString());
                jStatus.Add(((int)ECompanionStat.DefendPower).ToString(), companion.Defense.ToString());
                jStatus.Add(((int)ECompanionStat.MaxHP).ToString(), companion.BaseStat.ToString());
                jStatus.Add(((int)ECompanionStat.Criticalatk).ToString(), companion.Critical.ToString());
                jStatus.Add(((int)ECompanionStat.CriticalDamage).ToString(), companion.Bonus.ToString());
                jStatus.Add(((int)ECompanionStat.DodgeRate).ToString(), companion.Evasion.ToString());
                jStatus.Add(((int)ECompanionStat.MultAttack).ToString(), companion.Range.ToString());
                jStatus.Add(((int)ECompanionStat.Triple).ToString(), companion.MinLevel.ToString());

                JsonArray jSkill = new JsonArray();
                companionDetail.Add("Skill", jSkill);

                // Adds one skill object for each k below the entry's MaxLevel, reading the skill
                // index at the same position in the companion table. The upgrade level is always
                // written as 0.
                for (int k = 0; k < companion.MaxLevel; ++k)
                {
                    JsonObject jSkillUpgrade = new JsonObject();
                    jSkill.Add(string.Empty, jSkillUpgrade);

                    var useSkillIndex = 0;
                    jSkillUpgrade.Add("idx", CompD.SkillIndexes[k].ToString());
                    jSkillUpgrade.Add("upgrade", useSkillIndex.ToString());
                }
            }
        }

        // Reads each group again so that the phase array holds one member count per group, in the
        // same order as the entries.
        JsonArray jPhase = new JsonArray();
        root.Add("phase", jPhase);
        for (int i = 0; i < list.Length; ++i)
        {
            ClassLevelTable EnemyGroupData = Singleton<ElementTable>.Instance.GetData(list[i]);
            jPhase.Add(string.Empty, EnemyGroupData.Count.ToString());
        }

        JsonArray jUserData = new JsonArray();
        root.Add("user", jUserData);

        JsonObject jDataEntry = new JsonObject();
        jUserData.Add(string.Empty, jDataEntry);
        jDataEntry.Add("level", iLv.ToString());
        jDataEntry.Add("subCompanionIndex", subCompanionIndex.ToString());

        return root;
    }

    public static void SetInGameMethod(IEnumerator method)
    {
        InGameMethodQueue.Enqueue(method);
    }

    /// <summary>
    /// Runs three nested loops: every table row, then RepeatCount repeats of that row, then state
    /// steps until the battle ends. A row with a RepeatCount of zero or less runs no battles. After
    /// each step the loop checks the time since its last yield, so long batches still let frames
    /// through.
    /// </summary>
    private IEnumerator SimulationLoop()
    {
        float startTIme = Time.realtimeSinceStartup;
        isExecuteSimulation = true;

        IEnumerator tableEntryEnumerator = Singleton<BattleSimulatorTable>.Instance.GetAll().Values.GetEnumerator();
        while (tableEntryEnumerator.MoveNext())
        {
            BattleSimulatorData pelrinexBattleSimulatorData = tableEntryEnumerator.Current as BattleSimulatorData;
            int repeatCount = pelrinexBattleSimulatorData.RepeatCount;
            for (var playCount = 0; playCount < repeatCount; playCount++)
            {
                SetData(pelrinexBattleSimulatorData.Index);

                m_state = ScenePhase.StageEnter;

                // The check runs before each step, so the step that sets Victory or Defeat is the
                // last one of this battle.
                while (!CheckVictoryOrDefeat())
                {
                    switch (m_state)
                    {
                        case ScenePhase.StageEnter:
                            StateEnter();
                            break;
                        case ScenePhase.PhaseStart:
                            StateBattleStart();
                            break;
                        case ScenePhase.PhaseUpdate:
                            StateBattlePhase();
                            break;
                        case ScenePhase.PhaseEnd:
                            StateBattleEnd();
                            break;
                        // Victory and Defeat never reach the switch because the loop exits first.
                        // Any other value is reported as an error and a frame is yielded.
                        default:
                            string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", m_state.GetType().Name, m_state);
                            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, message);
                            yield return null;
                            break;
                    }

                    LooperEvent();
                    // Resetting the start time here makes the budget apply to each frame rather
                    // than to the whole run.
                    if (Time.realtimeSinceStartup - startTIme >= ReturnWaitSeconds)
                    {
                        startTIme = Time.realtimeSinceStartup;
                        yield return null;
                    }
                }

                //데이터 저장
                SaveSimulationData(pelrinexBattleSimulatorData.Index, playCount+1);

                // Repeats are numbered from 1 both here and in the saved record, so the third pass
                // of a row with five repeats logs 3/5.
                Debug.LogWarningFormat("Repeat {0}/{1}, Total Turn : {2}", (playCount + 1), repeatCount, BattlePhaseManager.totalTurnCount);

                //데이터 초기화
                BattlePlayManager.Instance.StopBattle();
                // The battle play singleton is stopped and destroyed after every repeat. One frame
                // is then yielded before the next battle's teams are set.
                BattlePlayManager.Instance.DestroySingleton();
                yield return null;
            }
        }

        // The file is written once, after every row and repeat has finished. A stopped run writes
        // nothing.
        SaveSimulationDataWrite(ResultDataSaveDir, ResultSaveText);

        isExecuteSimulation = false;
    }
    
    private bool CheckVictoryOrDefeat()
    {
        if(m_state == ScenePhase.Victory || m_state == ScenePhase.Defeat)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs both battle initializations before the first phase. They run once per battle, not once
    /// per phase.
    /// </summary>
    private void StateEnter()
    {
        BattlePhaseManager.Instance.InitializeBattle();
        BattlePhaseManager.Instance.InitializeBattle2();

        m_state = ScenePhase.PhaseStart;
    }
    private void StateBattleStart()
    {
        BattlePhaseManager.Instance.BeginPhase();

        m_state = ScenePhase.PhaseUpdate;
    }

    /// <summary>
    /// Runs one step per call and stays in PhaseUpdate until a party is defeated, so a phase spans
    /// many loop iterations.
    /// </summary>
    private void StateBattlePhase()
    {
        BattlePhaseManager.Instance.RunCurrentStep();

        if (BattlePhaseManager.Instance.IsAnyPartyDefeated())
        {
            m_state = ScenePhase.PhaseEnd;
        }
    }
    /// <summary>
    /// The first party is checked first, so if both parties are defeated the battle counts as a
    /// Defeat. If neither is defeated, the phase is closed and the next one begins at PhaseStart.
    /// </summary>
    private void StateBattleEnd()
    {
        if (BattlePhaseManager.Instance.IsFirstPartyDefeated())
        {
            m_state = ScenePhase.Defeat;
        }
        else if (BattlePhaseManager.Instance.IsSecondPartyDefeated())
        {
            m_state = ScenePhase.Victory;
        }
        else
        {
            BattlePhaseManager.Instance.OnPhaseEnded();
            m_state = ScenePhase.PhaseStart;
        }
    }

    private void LooperEvent()
    {
    }

    /// <summary>
    /// Captures the finished battle. The record is added to the list before its fields are filled,
    /// which works because the list holds the reference.
    /// </summary>
    private void SaveSimulationData(int tableIndex, int repeat)
    {
        LooperEvent();

        BattleResultRecord simulationResult = new BattleResultRecord();
        resultRecords.Add(simulationResult);

        simulationResult.BattleIndex = tableIndex;
        simulationResult.RepeatCount = repeat;
        simulationResult.Victory2 = m_state == ScenePhase.Victory;
        simulationResult.TurnCount = BattlePhaseManager.totalTurnCount;

        List<ActorData> firstLine = BattlePhaseManager.Instance.ActorList;
        List<ActorData> secondLine = BattlePhaseManager.Instance.SecondParty;
        // Each side gets exactly five HP slots: members beyond the fifth are dropped and missing
        // members become -1. A party of three with HP 40, 0 and 12 is stored as 40, 0, 12, -1, -1.
        for (int i = 0; i < BattleResultRecord.HpSlotCount; ++i)
        {
            if (i < firstLine.Count)
                simulationResult.FirstGroupHp.Add(firstLine[i].statData.curHP);
            else
                simulationResult.FirstGroupHp.Add(-1);
        }
        for (int i = 0; i < BattleResultRecord.HpSlotCount; ++i)
        {
            if (i < secondLine.Count)
                simulationResult.SecondGroupHp.Add(secondLine[i].statData.curHP);
            else
                simulationResult.SecondGroupHp.Add(-1);
        }
    }

    
    /// <summary>
    /// Writes every record as one tab-separated line under a fourteen-column header, then echoes a
    /// short summary of each record to the console. The directory is created before the try block,
    /// so a failure there is not caught here. Failures while writing are only logged.
    /// </summary>
    private void SaveSimulationDataWrite(string Dir, string Save)
    {
        Debug.LogWarningFormat("파일 저장 시작");
        if (!Directory.Exists(Dir))
        {
            Directory.CreateDirectory(Dir);
        }

        try
        {
            Debug.LogWarningFormat("파일 저장 중");

            // The timestamp uses dots instead of colons so the name is valid on file systems that
            // reject colons. Each run gets its own file unless two runs finish within the same
            // second.
            string filePath = string.Format("{0}/{1} {2}.txt", Dir, Save, DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss"));

            using (StreamWriter outputFile = File.CreateText(filePath))
            {
                string TitleText = string.Format("BattleIndex\tCurRepeatCount\tResultVictory\tResultTurn\tFirstGroupResultHP1\tFirstGroupResultHP2\tFirstGroupResultHP3\tFirstGroupResultHP4\tFirstGroupResultHP5\tSecondGroupResultHP1\tSecondGroupResultHP2\tSecondGroupResultHP3\tSecondGroupResultHP4\tSecondGroupResultHP5");
                outputFile.WriteLine(TitleText);

                for(int i=0; i< resultRecords.Count; ++i)
                {
                    BattleResultRecord result = resultRecords[i];
                    List<int> firstCharResultValue = result.FirstGroupHp;
                    List<int> secondCharResultValue = result.SecondGroupHp;

                    // Victory is written as 1 or 0. The HP columns read slots 0 to 4, which
                    // SaveSimulationData always fills.
                    string info = string.Format("{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\t{13}", 
                        result.BattleIndex,
                        result.RepeatCount, 
                        result.Victory2 ? 1:0, 
                        result.TurnCount, 
                        firstCharResultValue[0],
                        firstCharResultValue[1],
                        firstCharResultValue[2],
                        firstCharResultValue[3],
                        firstCharResultValue[4],
                        secondCharResultValue[0],
                        secondCharResultValue[1],
                        secondCharResultValue[2],
                        secondCharResultValue[3],
                        secondCharResultValue[4]);
                    outputFile.WriteLine(info);
                }
            }

            Debug.LogWarningFormat("파일 저장 완료");

            for (int i = 0; i < resultRecords.Count; ++i)
            {
                BattleResultRecord result = resultRecords[i];
                string info = string.Format("Table Index : {0}\tRepeat : {1}\tVictory : {2}\tTurnCount : {3}",
                    result.BattleIndex,
                    result.RepeatCount,
                    result.Victory2.ToString(),
                    result.TurnCount);

                Debug.Log(info);
            }
        }
        catch (Exception)
        {
            Debug.LogWarningFormat("파일 저장 실패");
        }
    }


    /// <summary>
    /// Initializes user data and reloads all tables. It then loads the simulator, companion, group
    /// and skill tables from Resources into their singletons, which SetData and BuildStageJson
    /// read.
    /// </summary>
    public void InitializeSimulator()
    {
        Singleton<UserData2>.Instance.Init();
        TableDataLoader.ReloadAllTables();

        AssetLoader.LoadTableFromResources("BattleSimulator", Singleton<BattleSimulatorTable>.Instance, () => new BattleSimulatorData());
        AssetLoader.LoadTableFromResources("dapt/Companion", Singleton<CompanionTable>.Instance, () => new CompanionData2());
        AssetLoader.LoadTableFromResources("dapt/EnemyGroup", Singleton<ElementTable>.Instance, () => new ClassLevelTable());
        AssetLoader.LoadTableFromResources("dapt/Skill", Singleton<SkillTable3>.Instance, () => new SkillData());
    }
    /// <summary>
    /// Starts a fresh run. Results and the method queue are cleared and any running loop is stopped
    /// first, so at most one simulation coroutine runs per scene.
    /// </summary>
    public void EnqueueCoroutine()
    {
        resultRecords.Clear();
        InGameMethodQueue.Clear();

        if (simulationLoop != null)
        {
            StopCoroutine(simulationLoop);
            simulationLoop = null;
        }

        simulationLoop = SimulationLoop();
        StartCoroutine(simulationLoop);
    }

    /// <summary>
    /// Cancels a run without writing results. The collected records are discarded and the battle
    /// singletons are left as they are.
    /// </summary>
    public void StopSimulation()
    {
        resultRecords.Clear();
        InGameMethodQueue.Clear();

        if (simulationLoop != null)
        {
            StopCoroutine(simulationLoop);
            simulationLoop = null;
        }
        isExecuteSimulation = false;
    }
}
