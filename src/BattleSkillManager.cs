/*
 * Runs one skill activation and any skills it sets off. ProcessSkill first calls Initialize to
 * clear the per-call fields. It then builds actor lists from the BattlePhaseManager singleton and
 * rejects the cast if any gate fails: caster state, awaken level, cooldown, activation condition
 * or probability roll. A passing skill runs ApplySkillEffects once per repetition and collects
 * triggered entries, which it processes by calling itself. Every nested call runs Initialize again
 * and wipes this instance's shared fields, so the outer call keeps its own copies in locals. Only
 * the outermost call (experience flag true) advances battleStartCount and resets chain data at the
 * end. The one-line methods at the end forward their arguments unchanged, in the same order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class BattleSkillManager : PELRINEX.Libs.PELRINEXMonoSingleton<BattleSkillManager>
{
    #region Constants

    public const int DefaultSkillCap = 9000;
    public const int MinSkillLevel = 1;
    public const int MaxSkillGauge = 10000;
    public const int SkillSlotCount = 10;
    public const int PercentScale = 100;
    public const int BaseActionCost = 1;
    public const int FullProbability = 100;
    private const int ProbabilityCap = 100;
    private const int ChargeThreshold = 3000;
    private const int RepeatLimit = 100;
    public const int CritMultiplierPercent = 125;
    private const int HalfGauge = 50;
    private const int MaxSkillPoints = 100;
    private const int MinSkillPoints = 50;
    private const int NoRepeatCount = 0;
    private const int SkillCooldownLimit = 200;
    private const int CallSkillCost = 20;
    public const int BattleStartRound = 1;
    public const int LastSlotIndex = 9;
    public const int NoneSlotIndex = 0;
    public const int MaxRoundCount = 99;
    public const int DefaultSkillCount = 5;
    /// <summary>
    /// Sentinel used two ways below: as a request's CasterSlot it selects the resolved casterActor,
    /// and as an actor's totalSlotIndex it marks the actor as out of area.
    /// </summary>
    public const int NoTargetId = 999;
    private const int MinTargetCount = 1;
    private const int SkillRowCount = 10;
    private const int FirstSlot = 1;
    private const int SlotsPerRow = 10;
    public const int NoTargetFlag = 0;
    public const int MaxSkillLevel = 99;
    private const int SkillGaugeFull = 10000;
    private const int SkillGaugeMax = 10000;
    private const int RandomSeedBase = 7585;
    public const int InfiniteDamage = 99999;
    private const int MaxAwakenExp = 100;
    private const int RepeatCooldown = 5;
    private const int BaseSkillPower = 100;
    private const int MaxSkillPower = 150;
    private const int NoAwakenLevel = 0;
    private const int MaxAwakenGauge = 10000;
    private const int AwakenStep = 1;
    private const int MaxDamageLimit = 99999;
    private const int RecoverPerTurn = 20;
    private const int MaxRecoverAmount = 500;
    private const int BuffPerTurn = 20;
    private const int MaxBuffAmount = 500;
    private const int UnlimitedCost = 999999999;
    private const int MaxEnergyCap = 20000;
    private const int EnergyStep = 1;
    private const int NoEnergyFlag = 0;
    private const int SkillCount = 9;
    private const int MaxFocusStacks = 200;
    private const int DefaultBuffDuration = 20;
    private const int MaxCriticalBonus = 300;
    public const int PriorityAttackBonus = 250;
    private const int BaseExperienceCap = 1725;
    private const int BaseHealAmount = 1000;
    private const int LargeHealAmount = 5000;
    private const int MediumHealAmount = 1000;
    private const int MinDamageFloor = 10;
    private const int AwakenTier2 = 2;
    private const int AwakenTier3 = 3;
    private const int ChainLength = 10;
    private const int PairCount = 2;
    private const int PreviewLimit = 5;
    private const int AwakenExpBonus = 14;
    private const int TargetRangeMin = 5;
    private const int HalfRowSize = 6;
    private const int EighthSlot = 8;
    private const int SeventhSlot = 7;
    private const int FourthSlot = 4;
    private const int EffectStackLimit = 7;
    private const int EffectDurationMax = 8;
    private const int TwoStepDelay = 2;
    private const int SixStepDelay = 6;
    private const int ThreeStepDelay = 3;
    private const int FourStepDelay = 4;
    private const int FiveStepDelay = 5;
    private const int FourSkillCount = 4;
    private const int ThreeSkillCount = 3;
    private const int FiveSkillCount = 5;
    private const int EightyPercent = 80;
    private const int ExtendedLimit = 120;
    /// <summary>
    /// Used as the divisor in the awaken-passive gate in ProcessSkill, where an actor's experience
    /// is integer-divided by it.
    /// </summary>
    private const int ThirdRollChance = 33;
    #endregion

    #region Properties

    private BattleEventType skillCategory;

    private BattleAIManager.CasterGroup aiState;

    /// <summary>
    /// Holds the battleStartCount value this call read, after the increment when the experience
    /// flag is set.
    /// </summary>
    private int phaseIndex;

    private int actionIndex;

    /// <summary>
    /// Index of the repetition currently being applied, so ApplySkillEffects can tell the
    /// repetitions apart.
    /// </summary>
    private int castCount;

    private int currentEffectIndex;

    private bool battleEnabled;

    private bool hasShotData;

    private BattleLogType OffsetInfo;

    private bool isTurnLocked;

    private bool elementBonusTriggered;

    private bool isLocked;

    /// <summary>
    /// Despite its name, mirrors BattlePhaseManager's battleRound after each increment in
    /// ProcessSkill.
    /// </summary>
    private int casterSlot;

    /// <summary>
    /// Counts repetitions beyond the end of the interval-frame list; Initialize does not clear it,
    /// but ProcessSkill zeroes it before the repeat loop.
    /// </summary>
    private int repeatCounter;

    private BattlePhaseManager.BattleCounters phaseCounters;

    private BattlePhaseManager.BattleCounters savedPhaseCounters;

    public int BattleSkillId;

    public SkillFilter currentSkillType;

    public int AllyLinkEventId;

    public int DieAllyEventId;

    public int BattleTurn;

    public int ActionPoints;

    public int CurrentActorId;

    public bool HasPendingTrigger;

    public int TotalDamageDealt;

    private int nextHitIndex;

    /// <summary>
    /// Cleared by Initialize; when something sets it during the effect loop, ProcessSkill updates
    /// every enemy's cooldown data afterwards.
    /// </summary>
    private bool hasPendingBuffs;

    private int lastSkillTarget;

    private int fireFxEffectIndex;

    /// <summary>
    /// Frame delay for the current repetition; it keeps the last listed value once the interval
    /// list runs out.
    /// </summary>
    private int frameOffset;

    private static Comparison<BattleSkillManager.EffectParams> sortComparer;

    private List<int> pendingSkillIds = new List<int>();

    private List<int> shotFrameList = new List<int>();

    private List<int> castSkillIds = new List<int>();

    private List<int> actionIds = new List<int>();

    private List<int> activeSecondaryFrames = new List<int>();

    private int activeSlotIndex = -1;

    private List<int> activeSkillIds = new List<int>();

    private List<BattleSkillManager.EffectParams> actionLog = new List<BattleSkillManager.EffectParams>();

    public List<BattleSkillManager.EffectParams> SkillEntries = new List<BattleSkillManager.EffectParams>();

    public List<BattleSkillManager.EffectSummary> SkillRecords = new List<BattleSkillManager.EffectSummary>();

    /// <summary>
    /// Filled by BattleAIManager on every call and cleared by every Initialize, including the ones
    /// in nested calls.
    /// </summary>
    private List<ActorData> actorList = new List<ActorData>();

    private List<int> targetIds = new List<int>();

    private List<int> deadActorIds = new List<int>();

    private List<ActorData> enemyActors = new List<ActorData>();

    private List<ActorData> allyActors = new List<ActorData>();

    /// <summary>
    /// Initialize replaces this with a new instance rather than clearing it, so an outer call's
    /// local reference keeps the old object.
    /// </summary>
    private ActorData casterActor = new ActorData();

    public int SelectedSkillIndex = -1;

    /// <summary>
    /// Ten rows of five entries each; the first five rows hold values 0 to 4 and the last five hold
    /// values 5 to 9.
    /// </summary>
    private int[][] skillSlotTable = new int[][]
        {
            new int[]{ 4, 3, 0, 2, 1 }, new int[]{ 0, 4, 1, 3, 2 }, new int[]{ 1, 0, 2, 4, 3 }, new int[]{ 2, 1, 3, 0, 4 }, new int[]{ 3, 2, 4, 1, 0 },
            new int[]{ 9, 8, 5, 7, 6 }, new int[]{ 5, 9, 6, 8, 7 }, new int[]{ 6, 5, 7, 9, 8 }, new int[]{ 7, 6, 8, 5, 9 }, new int[]{ 8, 7, 9, 6, 5 },
        };

    /// <summary>
    /// Created with ten null slots; Initialize replaces it with ten empty lists, so nothing may
    /// read it before the first Initialize.
    /// </summary>
    private List<int>[] skillBuckets = new List<int>[10];

    private List<int>[] targetBuckets = new List<int>[10];

    private List<int> rowIds = new List<int>();

    private List<int> aiSlotOrder = new List<int>();

    private List<int> ringIds = new List<int>();

    private List<int> chainIds = new List<int>();

    public int AttackBonusRate = 10;
    public int DefenseBonusRate = 10;
    public int DefeatEventId = 10;
    public int BuffBonusRate = 10;
    public int DebuffBonusRate = 10;
    public int ActivateEffEventId = 10;
    public int AwakenExpUpEventId = 10;

    /// <summary>
    /// Ten entries, strictly decreasing and ending at 0.
    /// </summary>
    public int[] SkillDamageTable = new int[] { 10000, 4979, 2479, 1229, 604, 292, 136, 58, 19, 0 };

    #endregion

    #region Method

    /// <summary>
    /// スキル処理開始
    /// </summary>
    public void ProcessSkill(
        BattleSkillManager.SkillRequest skillBattleParameter,
        BattleEventType beforeActionType,
        bool isDebugTiming,
        bool isAddSkillExperienceValue
        )
    {
        //スキル情報初期化
        Initialize();

        // Initialize has already run, so a null request still leaves the shared fields cleared.
        if (skillBattleParameter == null)
        {
            return;
        }

        // The loops below write the calling skill's id into the TargetSlot of BattleCondSkills
        // entries before recursing, so a condition skill with the caller's id stops here.
        if (skillBattleParameter.SkillId == skillBattleParameter.TargetSlot)
        {
            return;
        }

        BattleSkillId = skillBattleParameter.SkillId;
        int phase;

        // Only the outermost call passes true, because nested calls pass false. A battleStartCount
        // of 4 therefore becomes phase 5 and is stored back, once per top-level cast.
        if (isAddSkillExperienceValue)
        {
            phase = BattlePhaseManager.battleStartCount + 1;
            BattlePhaseManager.battleStartCount = phase;
        }
        else
        {
            phase = BattlePhaseManager.battleStartCount;
        }

        phaseIndex = phase;
        skillCategory = beforeActionType;
        aiState = skillBattleParameter.CasterGroup;
        battleEnabled = isAddSkillExperienceValue;
        actionIndex = skillBattleParameter.SkillId;
        TotalDamageDealt = skillBattleParameter.Level;

        // Initialize just cleared these three lists; this call refills them from the phase
        // manager's lists for the caster's group.
        BattleAIManager.ProcessAI_SetAllLists(
            ref actorList,
            ref enemyActors,
            ref allyActors,
            PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.AllActors,
            PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.ActorList,
            PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.SecondParty,
            skillBattleParameter.CasterGroup);

        // The result is used only when the request's CasterSlot is NoTargetId.
        BattleAIManager.ResolveActorByRole(
            ref casterActor,
            PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.PlaceholderActor,
            PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.firstPartyActor,
            PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.secondPartyActor,
            skillBattleParameter.CasterGroup);

        // Any other CasterSlot must be a valid index into actorList, or the indexer throws.
        var useCharaActorData = skillBattleParameter.CasterSlot == NoTargetId
            ? casterActor
            : actorList[skillBattleParameter.CasterSlot];

        //行動キャラが存在しない場合
        if (!useCharaActorData.isAlive)
        {
           return;
        }

        //行動キャラが領域外の場合
        if (useCharaActorData.totalSlotIndex == NoTargetId)
        {
            return;
        }

        var useGatherBattleSkillCategory =
            PELRINEX.Libs.PELRINEXMonoSingleton<BattleCommonSkillManager>.Instance.FindSkillSeed(
                skillBattleParameter.SkillId,
                useCharaActorData.GetSkillInfoListRef(skillBattleParameter.SkillId));

        // Gate for awaken passives on Common actors. A skill passes if its index in
        // skillDataItemList is at most experience / 33 + 2. For example, experience 70 gives 70 /
        // 33 = 2, plus 2 = 4, so index 4 passes and index 5 returns. A skill missing from the list
        // gives -1 and passes.
        if (useCharaActorData.baseData.commonType == NoticeCategory.Common
            && useGatherBattleSkillCategory.skillType == SkillFilter.AwakenPassiveSkill)
        {
            if (useCharaActorData.experience == 0)
            {
                return;
            }

            var defaultExperience = useCharaActorData.experience / ThirdRollChance + 2;

            if (defaultExperience < useCharaActorData.skillDataItemList.FindIndex(x => x.skillId == BattleSkillId))
            {
                return;
            }
        }

        // CallSkill activations store -1; all other types take the phase manager's selected slot.
        SelectedSkillIndex = beforeActionType != BattleEventType.CallSkill
            ? PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.SelectedSlotIndex
            : -1;

        // This and SelectedSkillIndex are set before the cooldown and condition checks, so they
        // hold this skill's values even when those checks reject it.
        currentSkillType = useGatherBattleSkillCategory.skillType;

        // Any remaining cooldown turns stop the cast before the condition is evaluated.
        if (useCharaActorData.GetSkillCooldown(skillBattleParameter.SkillId) > 0)
        {
            return;
        }

        //スキル発動条件の判定の処理
        var isActionSkillCondition = CheckSkillCondition(
            useGatherBattleSkillCategory.skillActiveOptionEventType,
            useGatherBattleSkillCategory.skillActiveOptionNumVal,
            useGatherBattleSkillCategory.skillActiveOptionSeachTarget,
            useGatherBattleSkillCategory.skillActiveOptionVariableType,
            useCharaActorData,
            actorList,
            enemyActors,
            allyActors,
            SelectedSkillIndex);

        //スキルの発動率チェック
        if (!isActionSkillCondition || !ShuffleTables.IsActiveRandom(useGatherBattleSkillCategory.skillActiveProb))
        {
            return;
        }

        var effectCurActiveCount = useGatherBattleSkillCategory.skillEffCurActiveCount;

        var skillRepeatCount = useGatherBattleSkillCategory.skillRepeatCount;

        //発動したスキルのリスト
        List<BattleSkillManager.PendingEffectEntry> triigerdExtraProcSkillParamList = new List<BattleSkillManager.PendingEffectEntry>();

        // Every event type except CallSpell advances the shared round counter by one.
        PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battleRound = beforeActionType != BattleEventType.CallSpell
            ? PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battleRound + 1
            : PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battleRound;
        casterSlot = PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battleRound;

        // Reset here because Initialize does not touch these two fields.
        repeatCounter = 0;
        frameOffset = 0;

        // For example, with an interval list of 0 and 10 and a repeat count of 4, repetitions 0
        // and 1 set offsets 0 and 10, and repetitions 2 and 3 keep 10 while repeatCounter reaches
        // 2.
        for (var skillRepeatIndex = 0; skillRepeatIndex < skillRepeatCount; skillRepeatIndex++)
        {
            castCount = skillRepeatIndex;

            //スキルディレイフレーム処理
            if (useGatherBattleSkillCategory.SkillRepeatActionIntervalFrameList.Count > skillRepeatIndex)
            {
                frameOffset = useGatherBattleSkillCategory.SkillRepeatActionIntervalFrameList[skillRepeatIndex];
            }
            else
            {
                repeatCounter++;
            }

            // Each repetition can append triggered entries to the list passed by ref; they are
            // processed only after all repetitions finish.
            ApplySkillEffects(
                skillBattleParameter,
                effectCurActiveCount,
                useCharaActorData,
                useGatherBattleSkillCategory,
                enemyActors,
                allyActors,
                ref triigerdExtraProcSkillParamList,
                isDebugTiming);
        }

        if (hasPendingBuffs)
        {
            // Each enemy gets the id of its own skill of this skill's type, together with the cast
            // skill's cooldown turn count.
            for (var i = 0; i < enemyActors.Count; i++)
            {
                enemyActors[i].UpdateBackupMemberNum(
                    enemyActors[i].GetSkillIdByActType(useGatherBattleSkillCategory.skillType),
                    useGatherBattleSkillCategory.skillCoolDownTurn
                );
            }
        }

        // Cleared before any nested call runs.
        HasPendingTrigger = false;

        // Nested calls clear the shared actorList, so this call's actors are kept for the reset below.
        var actionActorList = new List<ActorData>(actorList);

        //発動したスキルが存在した場合カウントを加算する
        if (triigerdExtraProcSkillParamList.Count > 0)
        {
            // All triggered entries together share one extra round increment, not one increment
            // each.
            PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battleRound++;
            casterSlot = PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.battleRound;
        }

        // The entry at the same index in BattleCondSkills must exist, so BattleCondSkills needs at
        // least as many entries as the triggered list. Each recursive call passes false for the
        // experience flag, so it neither advances battleStartCount nor runs the reset at the end.
        // It does rerun Initialize and wipes this call's fields.
        for (var extraProcSkillIndex = 0; extraProcSkillIndex < triigerdExtraProcSkillParamList.Count; extraProcSkillIndex++)
        {
            PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.BattleCondSkills[extraProcSkillIndex].TargetSlot =
                skillBattleParameter.SkillId;

            // The entry's IsCompleted flag becomes the nested call's isDebugTiming, which decides
            // whether that call walks the condition skills in turn.
            ProcessSkill(
                triigerdExtraProcSkillParamList[extraProcSkillIndex].Request,
                triigerdExtraProcSkillParamList[extraProcSkillIndex].CallType,
                triigerdExtraProcSkillParamList[extraProcSkillIndex].IsCompleted,
                false);
        }

        if (isDebugTiming)
        {
            // Every condition skill is processed as BattleCond with both flags false, so these
            // nested calls do not walk the condition list again.
            for (var condIndex = 0; condIndex < PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.BattleCondSkills.Count; condIndex++)
            {
                PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.BattleCondSkills[condIndex].TargetSlot = skillBattleParameter.SkillId;

                ProcessSkill(
                    PELRINEX.Libs.PELRINEXMonoSingleton<BattlePhaseManager>.Instance.BattleCondSkills[condIndex],
                    BattleEventType.BattleCond,
                    false,
                    false);
            }
        }

        // Uses the copied list and the local caster because nested calls have since cleared
        // actorList and replaced casterActor.
        if (isAddSkillExperienceValue)
        {
            for (var i = 0; i < actionActorList.Count; i++)
            {
                actionActorList[i].isAwakenExpAchieve = false;
            }

            // The caster's chain fields are cleared directly, whether or not the caster is in the
            // copied list.
            useCharaActorData.battleInfo.chainTargetIds.Clear();
            useCharaActorData.battleInfo.chainCount = 0;
            useCharaActorData.battleInfo.chainDamageTotal = 0;
            useCharaActorData.battleInfo.chainStep = 0;

            for (var i = 0; i < actionActorList.Count; i++)
            {
                actionActorList[i].battleInfo.ResetChainBattleData();
            }
        }
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    private void Initialize()
    {
        // Runs at the start of every ProcessSkill, nested calls included. It does not reset
        // TotalDamageDealt, currentSkillType, repeatCounter, frameOffset, activeSlotIndex,
        // SkillEntries, SkillRecords, castSkillIds, activeSkillIds, shotFrameList, rowIds or
        // chainIds, so those carry over between calls.
        pendingSkillIds.Clear();
        BattleSkillId = 0;
        skillCategory = BattleEventType.None;
        aiState = BattleAIManager.CasterGroup.None;
        phaseIndex = 0;
        actionIndex = 0;
        castCount = 0;
        currentEffectIndex = 0;
        hasShotData = false;

        //リストデータの削除
        actionIds.Clear();
        activeSecondaryFrames.Clear();
        actionLog.Clear();
        actorList.Clear();
        targetIds.Clear();
        deadActorIds.Clear();
        aiSlotOrder.Clear();
        ringIds.Clear();
        enemyActors.Clear();
        allyActors.Clear();

        casterActor = new ActorData();
        SelectedSkillIndex = -1;

        // Both bucket arrays are reallocated with ten fresh lists each, so every slot is non-null
        // after this loop.
        skillBuckets = new List<int>[10];
        targetBuckets = new List<int>[10];
        for (var i = 0; i < skillBuckets.Length; i++)
        {
            skillBuckets[i] = new List<int>();
            targetBuckets[i] = new List<int>();
        }

        // Set to true on each reset, so every cast starts with the turn locked.
        isTurnLocked = true;
        nextHitIndex = 0;
        hasPendingBuffs = false;
    }
    /// <summary>
    /// These four forwarders each pass all sixteen arguments unchanged to RegistCallSkill.
    /// </summary>
    private void SetStateChagneMesg(int a, int b, ActionType c, int d, EffectTiming e, EffectCatalog.EffType f, CombatJudgement g, int h, int i, int j, int k, int l, ActiveEffect m, int n, int o, ActiveEffect p) => RegistCallSkill(a, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p);
    private void AddBattleData(int a, int b, ActionType c, int d, EffectTiming e, EffectCatalog.EffType f, CombatJudgement g, int h, int i, int j, int k, int l, ActiveEffect m, int n, int o, ActiveEffect p) => RegistCallSkill(a, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p);
    private void AddResultBattleEventInfo(int a, int b, ActionType c, int d, EffectTiming e, EffectCatalog.EffType f, CombatJudgement g, int h, int i, int j, int k, int l, ActiveEffect m, int n, int o, ActiveEffect p) => RegistCallSkill(a, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p);
    private void AddActionLog(int a, int b, ActionType c, int d, EffectTiming e, EffectCatalog.EffType f, CombatJudgement g, int h, int i, int j, int k, int l, ActiveEffect m, int n, int o, ActiveEffect p) => RegistCallSkill(a, b, c, d, e, f, g, h, i, j, k, l, m, n, o, p);
    /// <summary>
    /// Each forwarder here passes its arguments, ref judgement included, in the same order to the
    /// named method and returns that method's result.
    /// </summary>
    private bool ApplyAccumulator(ActorData a, ActorData b, SkillFilter c, EffectTiming d, EffectCatalog.EffType e, SpellKind f, int g, SpellKind h, ref CombatJudgement i) => RunSpellEffect(a, b, c, d, e, f, g, h, ref i);
    private bool ApplyThrow(ActorData a, ActorData b, SkillFilter c, EffectTiming d, EffectCatalog.EffType e, SpellKind f, int g, SpellKind h, ref CombatJudgement i) => CheckBattleBuffSkill(a, b, c, d, e, f, g, h, ref i);
    private bool ApplySnatch(ActorData a, ActorData b, SkillFilter c, EffectTiming d, EffectCatalog.EffType e, SpellKind f, int g, SpellKind h, ref CombatJudgement i) => CheckBattleStealSpellSkill(a, b, c, d, e, f, g, h, ref i);
    private bool ApplySkillCoolDownTurn(ActorData a, ActorData b, EffectTiming c, EffectCatalog.EffType d, SpellKind e, int f, SkillFilter g, ref CombatJudgement h) => CheckBattleHitSkill(a, b, c, d, e, f, g, ref h);
    private bool AwakenExpEffect(ActorData a, ActorData b, List<ActorData> c, EffectTiming d, EffectCatalog.EffType e, SpellKind f, int g, SkillFilter h, ref CombatJudgement i) => CheckBattleExpSkill(a, b, c, d, e, f, g, h, ref i);
    private bool ApplySpellEffect(ActorData a, ActorData b, SkillFilter c, EffectTiming d, EffectCatalog.EffType e, int f, int g, int h, int i, ref CombatJudgement j) => CheckRuleAndRuleCalculation(a, b, c, d, e, f, g, h, i, ref j);
    /// <summary>
    /// Returns CountStatusEffects' result with the arguments in the same order.
    /// </summary>
    private int CheckByCustomPassiveInfo_ActorHave(ActorData a, SkillTargetFilter b, int c) => CountStatusEffects(a, b, c);
    private static bool CheckProb(int a, int b, int c) => IsResistJudge(a, b, c);
    public void ApplySameRatioHp(ActorData a, int b) => ChangeHpValueByPercent_Battle(a, b);
    #endregion
}
