/*
 * Runs the battle's setup and per-phase flow on top of the shared battle managers. StartBattle
 * resets the static turn counters, queues the spawn, talk and quest coroutines on
 * BattlePlayManager, and plans and dispatches stage-start skills for the first party and then the
 * second. SetupPhaseActors spawns the next team row for any side that is all dead and rebuilds the
 * actor lists, slot indices and caster groups. It also creates the manager and party actors if
 * they are missing. StartPhase runs this setup whenever isInitialized is false, then plans
 * phase-start skills for each side and applies the Spell_Inter_CurPhase timing to it; EndPhase
 * hides the actors, resets their stamina and clears isInitialized so that the next phase rebuilds
 * everything.
 */
using SkillSlotRecord = BattlePhaseManager.ShotIndexPair;
using TurnStep = BattlePhaseManager.PhaseStep;
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    /// <summary>
    /// Step sequence, filled in OnSingletonAwake in the fixed order ActionStaminaUpdate, TurnStart,
    /// TurnUpdate, TurnEnd.
    /// </summary>
    private List<TurnStep> phases = new List<TurnStep>();

    /// <summary>
    /// Reset to 0 at the start of every StartPhase call.
    /// </summary>
    private int phaseIndex2 = 0;
    /// <summary>
    /// Row index in the first team of the next ally wave to spawn; it only advances when a row is
    /// actually spawned, so each row is used at most once.
    /// </summary>
    private int firstSpawnCursor = 0;
    /// <summary>
    /// Row index of the next enemy wave, advanced the same way; phaseIndex exposes it, so it equals
    /// the number of enemy rows spawned so far.
    /// </summary>
    private int initCountB = 0;
    public int battleRound = 0;

    private BattleSpawnListManager.CompanionGroup allyGroup;
    private BattleSpawnListManager.CompanionGroup enemyGroup;
    /// <summary>
    /// Side placed in the FirstParty caster group with slot indices starting at 0; SetupPhaseActors
    /// currently points it at allyGroup.
    /// </summary>
    private BattleSpawnListManager.CompanionGroup ActiveSpawnList;
    /// <summary>
    /// Side placed in the SecondParty caster group, with total slot indices after those of
    /// ActiveSpawnList.
    /// </summary>
    private BattleSpawnListManager.CompanionGroup inactiveGroup;
    private bool IsSecondSideFirst = false;
    /// <summary>
    /// Lets StartPhase skip SetupPhaseActors until EndPhase sets it back to false.
    /// </summary>
    private bool isInitialized = false;

    private List<CombatSlot> ActiveSkills;

    /// <summary>
    /// Set once per StartBattle by the integer overload of Random.Range, whose upper bound is
    /// exclusive, so it falls in 0..99.
    /// </summary>
    public static int RandomRoll;
    /// <summary>
    /// Also set per StartBattle, in 0..9999.
    /// </summary>
    public static int RandomSeed;
    public static int globalRandomBase;
    public static int turnOrderSerial;

    public ActorData PlaceholderActor;
    public ActorData firstPartyActor;
    public ActorData secondPartyActor;

    private int BattleId;
    public BattleAIManager.CasterGroup ActiveSide;
    private BattleEventType currentSkillInput;

    private bool testAutoPlay;
    private Multiplier testPlaySpeed;

    private CompanionActor companionActor;
    private ActiveSkillSlot activeSkillSlots;

    private bool isSkillSequenceRunning;
    private bool isSecondPartyTurnRunning = false;
    private bool isPhaseRunning;

    private int shotAnimationNumber;
    private int runningPresentationCount;
    private int runningDamageEffectCount;
    private int runningAppearCount;

    private const int MaxSkillsPerTurn = 6;
    private const int MaxCompanionsPerParty = 6;
    private const int PercentLimit = 33;
    private const int PercentTwoThirds = 66;
    private const int PercentMax = 100;

    private List<CompanionActor> companionActors = new List<CompanionActor>();
    /// <summary>
    /// Not a copy: it returns the same list object as companionActors, so the clear and the adds in
    /// SetupPhaseActors show through it as well.
    /// </summary>
    private List<CompanionActor> _frontTextTriggerCompanionList => companionActors;
    private List<ActiveSkillSlot> allActiveSkillSlots = new List<ActiveSkillSlot>();

    private bool IsFirstSide = true;

    public BattleCounters phaseTrackFirst = new BattleCounters();
    public BattleCounters phaseTrackSecond = new BattleCounters();

    public Dictionary<int, int> actorSlotMap = new Dictionary<int, int>();
    public List<int> ChosenSkillIds = new List<int>();
    public Dictionary<int, int> skillSlotMap = new Dictionary<int, int>();

    public List<BattleSkillManager.SkillRequest> BattleCondSkills = new List<BattleSkillManager.SkillRequest>();

    public List<ActorData> AllActors = new List<ActorData>();
    public List<ActorData> ActorList = new List<ActorData>();
    public List<ActorData> SecondParty = new List<ActorData>();

    public int UltimateTurnInterval = 3;
    public int AwakenTurnInterval = 2;

    public List<BattleSkillManager.EffectParams> skillCommands = new List<BattleSkillManager.EffectParams>();
    private readonly Vector3 firstPartyScale = new Vector3(0.01f, 0.01f, 1);
    private readonly Vector3 secondPartyScale = new Vector3(0.011f, 0.011f, 1);
    private readonly Vector3 bossScale = new Vector3(0.012f, 0.012f, 1);

    /// <summary>
    /// A value of -1 means no slot is chosen yet; SetupPhaseActors resets the order indices to -1
    /// when a side respawns and then selects slot 0 for that side.
    /// </summary>
    public int AllySlotIndex = -1;
    public int SelectedSlotIndex = -1;
    public int AllyOrderIndex = -1;
    public int EnemyOrderIndex = -1;

    private List<SkillSlotRecord> StageSkillSlots = new List<SkillSlotRecord>();
    private List<SkillSlotRecord> ExpiredSkillSlots = new List<SkillSlotRecord>();

    private WaitForEndOfFrame endOfFrameWait = new WaitForEndOfFrame();

    public static int battleStartCount = 0;

    /// <summary>
    /// These counters are static and so outlive any single manager instance, which is why
    /// OnSingletonAwake and StartBattle both zero them; only this class can write them.
    /// </summary>
    public static int totalTurnCount { get; private set; }
    public static int firstTurnCount { get; private set; }
    public static int secondTurnCount { get; private set; }

    #region Phase TurnCount

    public int phaseIndex => initCountB;
    /// <summary>
    /// True when IsFirstSide equals IsSecondSideFirst; after SetupPhaseActors both are true, so
    /// this starts out true.
    /// </summary>
    private bool currentIsAllyTurn => IsFirstSide == IsSecondSideFirst;

    #endregion

    /// <summary>
    /// Battle Simulation 캐스터 타겟으로 포커싱 잡기 (UI)
    /// </summary>
    [Obsolete("focusCasterPartyIndex or casterPartyFocusIndex 선택 사용")]
    public int focusCasterPartyIndex { get => AllySlotIndex; set => AllySlotIndex = value; }

    /// <summary>
    /// Battle Simulation 타겟 타겟으로 포커싱 잡기 (UI)
    /// </summary>
    [Obsolete("focusTargetPartyIndex or targetPartyFocusIndex 선택 사용")]
    public int focusTargetPartyIndex { get => SelectedSlotIndex; set => SelectedSlotIndex = value; }

    /// <summary>
    /// In test mode the value lives only in the testAutoPlay field; otherwise it is read from and
    /// saved to the user data, so it persists for the player.
    /// </summary>
    public bool useAutoPlay
    {
        get => PELRINEXMonoSingleton<BattlePlayManager>.Instance.isTestMode ? testAutoPlay : Singleton<UserData2>.Instance.userBattleAutoActive;
        private set
        {
            if (PELRINEXMonoSingleton<BattlePlayManager>.Instance.isTestMode) testAutoPlay = value;
            else Singleton<UserData2>.Instance.SetBattleAutoActive(value);
        }
    }

    /// <summary>
    /// Outside test mode the setter only calls SetBattlePlaySpeedType when the value actually
    /// changes, which avoids redundant writes to the user data.
    /// </summary>
    public Multiplier battlePlaySpeedType
    {
        get => PELRINEXMonoSingleton<BattlePlayManager>.Instance.isTestMode ? testPlaySpeed : Singleton<UserData2>.Instance.userBattlePlaySpeedType;
        set
        {
            if (PELRINEXMonoSingleton<BattlePlayManager>.Instance.isTestMode) testPlaySpeed = value;
            else if (Singleton<UserData2>.Instance.userBattlePlaySpeedType != value) Singleton<UserData2>.Instance.SetBattlePlaySpeedType(value);
        }
    }

    public bool useTurnSkip { get; private set; }

    public static int GetTotalTurnCount() {
        return totalTurnCount;
    }

    public static int GetFirstTurnCount() {
        return firstTurnCount;
    }

    public static int GetSecondTurnCount() {
        return secondTurnCount;
    }

    protected override void OnSingletonAwake()
    {
        phases.Add(TurnStep.ActionStaminaUpdate);
        phases.Add(TurnStep.TurnStart);
        phases.Add(TurnStep.TurnUpdate);
        phases.Add(TurnStep.TurnEnd);

        totalTurnCount = 0;
        firstTurnCount = 0;
        secondTurnCount = 0;
    }

    protected override void OnSingletonStart() {

    }

    /// <summary>
    /// Dropping the groups makes SetupPhaseActors fetch them again from BattleSpawnListManager the
    /// next time it runs.
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        allyGroup = null;
        enemyGroup = null;
    }

    #region Battle Ready

    public void StartBattle()
    {
        totalTurnCount = 0;
        firstTurnCount = 0;
        secondTurnCount = 0;

        // These coroutines are only queued here, in this order, so they run after the skill
        // planning below has already taken place in this same call.
        PELRINEXMonoSingleton<BattlePlayManager>.Instance.EnqueueCoroutine(CreateSpawnCoroutine(allyGroup, enemyGroup));
        PELRINEXMonoSingleton<BattlePlayManager>.Instance.EnqueueCoroutine(TalkRoutine());
        PELRINEXMonoSingleton<BattlePlayManager>.Instance.EnqueueCoroutine(WaitForQuestAppear());

        BattleId = PELRINEXMonoSingleton<BattleStageManager>.Instance.aiIntelligence;
        RandomRoll = Random.Range(0, PercentMax);
        RandomSeed = Random.Range(0, 10000);

        currentSkillInput = BattleEventType.StageStartParty;
        ActiveSide = BattleAIManager.CasterGroup.FirstParty;
        ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.StageFirstParty);
        // The entry and record lists are cleared only before the first party plans; the
        // second-party planning further down runs on whatever the lists hold after the first
        // dispatch.
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);

        // The locals hold references to the manager's lists, so DispatchSkillLogs works on those
        // same list objects; they are read again after the second-party planning call to pick up
        // the manager's current lists.
        var loc1 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        var loc2 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords;
        DispatchSkillLogs(ref loc1, ref loc2);

        currentSkillInput = BattleEventType.StageStartParty;
        ActiveSide = BattleAIManager.CasterGroup.SecondParty;
        ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.StageSecondParty);
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);

        loc1 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        loc2 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords;
        DispatchSkillLogs(ref loc1, ref loc2);
    }

    /// <summary>
    /// Defeat queues the enemy victory routine and Victory queues the ally one; any other phase
    /// value does nothing.
    /// </summary>
    public void HandleBattleResult(BattlePlayManager.PlayPhase result)
    {
        var loc1 = result;
        if (loc1 == BattlePlayManager.PlayPhase.Defeat)
        {
            PELRINEXMonoSingleton<BattlePlayManager>.Instance.EnqueueCoroutine(EnemyVictoryRoutine());
            return;
        }

        if (loc1 == BattlePlayManager.PlayPhase.Victory)
        {
            PELRINEXMonoSingleton<BattlePlayManager>.Instance.EnqueueCoroutine(AllyVictoryRoutine());
        }
    }

    #endregion

    #region Phase start

    public void SetupPhaseActors()
    {
        // Each team is a table of rows, and one row (its actors, level and sub companion index)
        // makes up one wave of spawns.
        var loc1 = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetFirstTeam();
        var loc2 = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetSecondTeam();
        BattleTeamManager.TeamCompanion loc3 = null;

        // The groups are fetched lazily, which also covers the case after OnSingletonDestroy has
        // cleared them.
        if (allyGroup == null) allyGroup = PELRINEXMonoSingleton<BattleSpawnListManager>.Instance.GetAllyGroup();
        if (enemyGroup == null) enemyGroup = PELRINEXMonoSingleton<BattleSpawnListManager>.Instance.GetEnemyGroup();

        bool loc4 = false;
        bool loc5 = false;
        // A new ally row spawns only when every current ally is dead and the cursor still points
        // at a valid row; once the rows are used up, no further spawn happens for that side.
        if (allyGroup.IsAllDead() && loc1.IsValidIndex(firstSpawnCursor))
        {
            loc3 = loc1.GetRow(firstSpawnCursor);
            PELRINEXMonoSingleton<BattleSpawnListManager>.Instance.SpawnAllies(loc3.actors.ToArray(), loc3.level, loc3.subCompanionIndex);
            firstSpawnCursor++;
            loc4 = true;
        }

        if (enemyGroup.IsAllDead() && loc2.IsValidIndex(initCountB))
        {
            loc3 = loc2.GetRow(initCountB);
            PELRINEXMonoSingleton<BattleSpawnListManager>.Instance.SpawnEnemies(loc3.actors.ToArray(), loc3.level, loc3.subCompanionIndex);
            initCountB++;
            loc5 = true;
        }

        // Forced to true, so the branches below resolve as follows: an ally respawn clears
        // firstPartyActor and AllyOrderIndex, and an enemy respawn clears secondPartyActor and
        // EnemyOrderIndex, which makes both be rebuilt further down.
        IsSecondSideFirst = true;

        if (loc4)
        {
            if (IsSecondSideFirst) firstPartyActor = null;
            else secondPartyActor = null;

            if (IsSecondSideFirst) AllyOrderIndex = -1;
            else EnemyOrderIndex = -1;
        }
        if (loc5)
        {
            if (!IsSecondSideFirst) firstPartyActor = null;
            else secondPartyActor = null;

            if (!IsSecondSideFirst) AllyOrderIndex = -1;
            else EnemyOrderIndex = -1;
        }

        // All lists are cleared first so that running this again each phase does not add actors
        // twice.
        AllActors.Clear();
        ActorList.Clear();
        SecondParty.Clear();

        ActiveSpawnList = IsSecondSideFirst ? allyGroup : enemyGroup;
        inactiveGroup = !IsSecondSideFirst ? allyGroup : enemyGroup;

        var loc6 = (ActorData)null;
        companionActors.Clear();

        // Active-side actors take slots 0..n-1 in both their party and the total order. The caster
        // group is written to the original data and copied onto the current data, so both stay in
        // step.
        for (int i = 0; i < ActiveSpawnList.GetCount(); i++)
        {
            companionActors.Add(ActiveSpawnList.GetActor(i));

            loc6 = ActiveSpawnList.GetActor(i).GetOriginalData();
            AllActors.Add(loc6);
            ActorList.Add(loc6);

            loc6.partySlotIndex = i;
            loc6.totalSlotIndex = i;
            loc6.casterGroup = BattleAIManager.CasterGroup.FirstParty;

            ActiveSpawnList.GetActor(i).GetCurrentData().casterGroup = loc6.casterGroup;
        }

        for (int j = 0; j < inactiveGroup.GetCount(); j++)
        {
            companionActors.Add(inactiveGroup.GetActor(j));

            loc6 = inactiveGroup.GetActor(j).GetOriginalData();
            AllActors.Add(loc6);
            SecondParty.Add(loc6);

            loc6.partySlotIndex = j;
            // Total indices continue after the active side; for example, with 3 active actors and
            // 2 inactive ones, the inactive actors get party slots 0 and 1 but total slots 3 and
            // 4.
            loc6.totalSlotIndex = ActiveSpawnList.GetCount() + j;
            loc6.casterGroup = BattleAIManager.CasterGroup.SecondParty;

            inactiveGroup.GetActor(j).GetCurrentData().casterGroup = loc6.casterGroup;
        }

        PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.ClearRoundOrder();

        // A side whose order index was cleared to -1, either by a respawn above or initially, has
        // slot 0 selected for it.
        if (AllyOrderIndex == -1)
        {
            if (IsSecondSideFirst) SetAllySlotIndex(0);
            else SetEnemySlotIndex(0);
        }
        if (EnemyOrderIndex == -1)
        {
            if (!IsSecondSideFirst) SetAllySlotIndex(0);
            else SetEnemySlotIndex(0);
        }

        // The manager actor is built only once per instance: it uses the stage IDs as its rune
        // array and gets one skill per quest actor, each added with 0 as the second argument.
        if (PlaceholderActor == null)
        {
            int[] equipSlotRuneIndex = PELRINEXMonoSingleton<BattleStageManager>.Instance.StageIds.ToArray();

            PlaceholderActor = new ActorData();
            UiHelper.InitActorData(ref PlaceholderActor, PELRINEXMonoSingleton<BattleStageManager>.Instance.managerCompanionIndex, PELRINEXMonoSingleton<BattleStageManager>.Instance.managerUserLevel, equipSlotRuneIndex, BattleAIManager.CasterGroup.Manager);

            var questInfo = PELRINEXMonoSingleton<BattleQuestManager>.Instance.GetActors();

            for (int i = 0; i < questInfo.Count; i++)
            {
                PlaceholderActor.AddSkill(questInfo[i].skillIndex, 0);
            }
        }

        // A party actor is rebuilt only when it is null, which happens initially or after that
        // side respawned above.
        if (firstPartyActor == null)
        {
            int[] equipSlotRuneIndex = null;
            firstPartyActor = new ActorData();
            UiHelper.InitActorData(ref firstPartyActor, ActiveSpawnList.subCompanionIndex, ActiveSpawnList.mainCompanionIndex, equipSlotRuneIndex, BattleAIManager.CasterGroup.FirstParty);
        }
        if (secondPartyActor == null)
        {
            int[] equipSlotRuneIndex = null;
            secondPartyActor = new ActorData();
            UiHelper.InitActorData(ref secondPartyActor, inactiveGroup.subCompanionIndex, inactiveGroup.mainCompanionIndex, null, BattleAIManager.CasterGroup.SecondParty);
        }

        RegisterPartySkills();
        BuildBattleCondSkills();
        // The party actors and lists must be in place before this point, because the skill
        // registration and condition-skill building are called only after they have been rebuilt.
        IsFirstSide = true;
        isInitialized = true; //배틀에 이미 들어왔다는 것을 의미함.
    }

    /// <summary>
    /// Per turn. 본 액션 시작
    /// </summary>
    public void StartPhase()
    {
        phaseIndex2 = 0;

        if (isInitialized == false)
        {
            // Setup runs only for the first phase after EndPhase, or for the first phase of the
            // battle; later calls reuse the existing actors.
            SetupPhaseActors();
        }

        // The spawn and round-order coroutines are queued first, so they run after the synchronous
        // skill planning and dispatch in the rest of this method.
        PELRINEXMonoSingleton<BattlePlayManager>.Instance.EnqueueCoroutine(CreateSpawnCoroutine(allyGroup, enemyGroup));
        PELRINEXMonoSingleton<BattlePlayManager>.Instance.EnqueueCoroutine(RoundOrderRoutine()); //Phase Start

        currentSkillInput = BattleEventType.PhaseStartParty;
        ActiveSide = BattleAIManager.CasterGroup.FirstParty;
        ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseStartFirstParty);
        // As in StartBattle, the manager lists are cleared only before the first party plans its
        // phase-start skills.
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);

        var loc1 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        var loc2 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords;
        DispatchSkillLogs(ref loc1, ref loc2);

        //InterActiveSkill SPELL_INTER_CURPHASE
        for (int i = 0; i < ActorList.Count; i++)
        {
            ActorList[i].ApplyEffectTiming(EffectTiming.Spell_Inter_CurPhase);
        }

        // The timing is applied to the original data through ActorList and then separately to each
        // actor's current data, so both copies receive it.
        for (int i = 0; i < ActiveSpawnList.GetCount(); i++)
        {
            ActiveSpawnList.GetActor(i).GetCurrentData().ApplyEffectTiming(EffectTiming.Spell_Inter_CurPhase);
        }

        currentSkillInput = BattleEventType.PhaseStartParty;
        ActiveSide = BattleAIManager.CasterGroup.SecondParty;
        ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseStartSecondParty);
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);

        var loc3 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        var loc4 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords;
        DispatchSkillLogs(ref loc3, ref loc4);

        //InterActiveSkill SPELL_INTER_CURPHASE
        for (int i = 0; i < SecondParty.Count; i++)
        {
            SecondParty[i].ApplyEffectTiming(EffectTiming.Spell_Inter_CurPhase);
        }

        // The second party receives the same double application: first through the original data
        // in SecondParty, then through the current data of each actor in inactiveGroup.
        for (int i = 0; i < inactiveGroup.GetCount(); i++)
        {
            inactiveGroup.GetActor(i).GetCurrentData().ApplyEffectTiming(EffectTiming.Spell_Inter_CurPhase);
        }
    }

    #endregion

    public void EndPhase()
    {
        // A fully dead group is reset before the actors are hidden; the next SetupPhaseActors
        // decides from IsAllDead whether to spawn a new row.
        if (allyGroup.IsAllDead()) allyGroup.Reset();
        if (enemyGroup.IsAllDead()) enemyGroup.Reset();

        for (int i = 0; i < allyGroup.GetCount(); ++i)
        {
            allyGroup.GetActor(i).HideSelf();
            allyGroup.GetActor(i).ResetStamina();
        }
        for (int i = 0; i < enemyGroup.GetCount(); ++i)
        {
            enemyGroup.GetActor(i).HideSelf();
            enemyGroup.GetActor(i).ResetStamina();
        }

        // Clearing this flag makes the next StartPhase run SetupPhaseActors again.
        isInitialized = false;
    }
}
