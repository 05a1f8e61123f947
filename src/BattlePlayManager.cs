/*
 * Runs one battle from a single manager object. A setup pass sizes pools and storage in the other
 * battle singletons from the ally and enemy team rosters. A coroutine state machine then moves
 * currentPhase from phase to phase until it reaches Victory or Defeat. EnterBattle does the setup
 * and starts the loop right away, while the StartStage coroutine only does the setup and needs
 * StartPlaybackTutorial to start the loop. Other code hands work to the loop through
 * EnqueueCoroutine, and each phase routine, or RunQueuedRoutines after it, runs that queue one
 * routine at a time before the battle moves on. StopBattle stops every coroutine, clears the queue
 * and the record, and destroys each battle singleton that exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 전투 진행 두뇌
/// </summary>
public class BattlePlayManager : PELRINEXMonoSingleton<BattlePlayManager>
{
    //==============================================================================
    // 전투 기본 상태정보
    //==============================================================================
    public enum PlayPhase
    {
        /// <summary>
        /// None is the default value of currentPhase before any start call. Update and
        /// OnApplicationPause ignore it. If RunBattle ever ran with it, it would go to the default
        /// branch, report an enum-setting error and wait one frame.
        /// </summary>
        None,

        /// <summary>
        /// 웹용 전투 체험판
        /// </summary>
        PlaybackToturial,

        /// <summary>
        /// 초기 스테이지 생성
        /// </summary>
        InitProduce,

        /// <summary>
        /// 스테이지 시작시 발동스킬 처리
        /// </summary>
        StageSkill,

        /// <summary>
        /// 페이즈 시작
        /// </summary>
        PhaseStart,

        /// <summary>
        /// 전투 진행
        /// </summary>
        PhaseUpdate,

        /// <summary>
        /// 페이즈 종료
        /// </summary>
        PhaseEnd,

        /// <summary>
        /// 승리
        /// </summary>
        Victory,

        /// <summary>
        /// 패배
        /// </summary>
        Defeat
    }
    /// <summary>
    /// This is the single state value read by Update, OnApplicationPause and RunBattle. Each phase
    /// routine writes the next value before it returns, and RunBattle reads it again on its next
    /// pass. Victory and Defeat are the only values that end the loop.
    /// </summary>
    private PlayPhase currentPhase;

    
    //==============================================================================
    // 전투 기본 정보
    //==============================================================================
    public bool   isTestMode            { get; private set; } // 테스트 전투 인지 
    /// <summary>
    /// This only stores the flag given to SetPause. Update reads it to set the exit panel to the
    /// opposite state: Escape while not paused passes true, and Escape while paused passes false.
    /// </summary>
    public bool   isPause               { get; private set; } // 정지상태
    /// <summary>
    /// Set by EnterBattle or StartStage before any setup runs. Together with stageIndex it picks
    /// which stage table LoadStageBackground and PlayPhaseBgm read, and it is passed to
    /// PlaybackTutorialManager.
    /// </summary>
    public ContentCategory currentModeCommonType { get; private set; } // 전투 타입
    

    //==============================================================================
    // 전투 진행 코루틴관리
    //==============================================================================
    private System.Collections.IEnumerator                      battleRoutine;
    /// <summary>
    /// Holds the queued routine that is running now, so StopBattle can stop it by reference and
    /// drop it.
    /// </summary>
    private System.Collections.IEnumerator                      currentRoutine;
    /// <summary>
    /// First-in, first-out list of routines added through EnqueueCoroutine. PhaseStartRoutine,
    /// PhaseUpdateRoutine and RunQueuedRoutines dequeue them, start each as its own coroutine and
    /// wait for it to finish before taking the next.
    /// </summary>
    private Queue<System.Collections.IEnumerator>               routineQueue = new Queue<System.Collections.IEnumerator>();
    
    //==============================================================================
    // 전투 진행
    //==============================================================================
    private int                         stageIndex; // 스테이지 인덱스
    /// <summary>
    /// Inside this class it is only cleared, by StopBattle. Sharing one instance means each new
    /// battle starts from the cleared state only if StopBattle ran in between.
    /// </summary>
    private ChallengeBattleRecord       battleRecord = new ChallengeBattleRecord(); // 도전모드 전투 처리(진행량같은 데이터 기록용)

    //==============================================================================
    // 기본정보
    //==============================================================================
    private readonly string     battleStartKey = "BattleStart";
    private readonly string     phaseKey = "Phase";

    //==============================================================================
    // Callback
    //==============================================================================
    protected override void OnSingletonStart()
    {
    }

    /// <summary>
    /// Destroying this singleton ends the whole battle with it. StopBattle stops the coroutines and
    /// destroys the other battle singletons, so nothing keeps running against a manager that no
    /// longer exists.
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        StopBattle();
    }

    /// <summary>
    /// Unity passes true when the application loses focus or goes to the background. During the
    /// five live battle phases the exit panel is opened, so it is already showing when the
    /// application comes back. Tutorial playback, None, Victory and Defeat are not listed, so no
    /// panel appears outside live combat.
    /// </summary>
    private void OnApplicationPause(bool pStatus)
    {
        if(pStatus)
        {
            switch(currentPhase)
            {
                case PlayPhase.InitProduce:
                case PlayPhase.StageSkill:
                case PlayPhase.PhaseStart:
                case PlayPhase.PhaseUpdate:
                case PlayPhase.PhaseEnd:
                    BattlePlayDlg battlePlayDlg = UiHelper.FindDialog<BattlePlayDlg>();
                    battlePlayDlg.SetExitPanelActive(true);
                    break;
            }   
        }
    }

    /// <summary>
    /// Polls the keyboard each frame, but only during the live battle phases, which are the same
    /// five phases OnApplicationPause handles. In Unity the Android back button also reports as
    /// KeyCode.Escape.
    /// </summary>
    void Update()
    {
        switch (currentPhase)
        {
            case PlayPhase.InitProduce:
            case PlayPhase.StageSkill:
            case PlayPhase.PhaseStart:
            case PlayPhase.PhaseUpdate:
            case PlayPhase.PhaseEnd:
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    BattlePlayDlg battlePlayDlg = UiHelper.FindDialog<BattlePlayDlg>();
                    // Toggles the panel using the stored pause flag instead of the panel's own
                    // state. If nothing calls SetPause when the panel opens, each Escape press
                    // passes true again.
                    battlePlayDlg.SetExitPanelActive(!isPause);
                }
                break;
        }
    }

    /// <summary>
    /// 전투 일시정지
    /// </summary>
    /// <param name="pValue"></param>
    public void SetPause(bool pValue)
    {
        // Only records the flag. Nothing in this class stops coroutines or changes time when it is
        // set, so any pausing has to happen in the code that reads isPause.
        isPause = pValue;
    }

    /// <summary>
    /// 전투 테스트 시작
    /// </summary>
    public void EnterBattle(bool                        pUseTestBackground,     // 테스트 배경 사용 여부
                         ContentCategory            pModeCommonType,        // 전투 타입   
                         int                        pStageIndex,            // 스테이지 시작 인덱스
                         int                        pBackgroundIndex,       // 배경인덱스
                         Multiplier                 pSpeed,                 // 전투 속도
                         bool                       pAutoPlay)              // 자동전투 설정 여부  
    {
        // 테스트 데이터 설정
        isTestMode = true;

        // 자동전투 설정
        PELRINEXMonoSingleton<BattlePhaseManager>.Instance.SetAutoPlay(pAutoPlay);

        // 전투 화면 진입
        BattlePlayDlg battlePlayDlg = UiHelper.OpenDialog<BattlePlayDlg>();
        // The dialog has to exist before the setup below runs. Later steps such as
        // StageSkillRoutine, EndBattle and the input handlers find it with FindDialog instead of
        // opening it.
        battlePlayDlg.SetBattleSpeed(pSpeed);

        // 초기 설정
        currentModeCommonType = pModeCommonType;
        // stageIndex and currentModeCommonType must be set before SetupStage, because SetupStage,
        // LoadStageBackground and PlayPhaseBgm all read them.
        stageIndex = pStageIndex;
        // SetupStage runs first because PreloadSkillFx later reads the stage skill ids from
        // BattleStageManager. The model, slot, class, target, turn and gauge steps that follow all
        // read the same ally and enemy rosters from BattleTeamManager, so those rosters must
        // already be filled.
        SetupStage();
        // Companion models are added before SetupComponents, as the comment on that method
        // requires.
        SpawnCompanionModels();
        SetupDisplaySlots();
        SetupClassData();
        SetupShopItemList();
        SetupShop();
        SetupGlobalShop();
        SetupTargets();
        SetupTurns();
        SetupAwakenFx();
        SetupAwakenExp();
        SetupComponents();
        SetupUniqueSpawn();
        SetupMonsterEvent();
        SetupSpellTurns();
        SetupSpellGet();
        SetupSpawnList();
        SetupStageEvent();

       // 테스트 배경 설정
       if (pUseTestBackground)
            PELRINEXMonoSingleton<BattleBackgroundManager>.Instance.LoadBackground(pBackgroundIndex);
       else
            LoadStageBackground(); // 스테이지 배경 설정

       // Effect preloading comes after the team and stage setup because PreloadSkillFx walks every
       // actor's skill list and the stage skill ids.
       PreloadSkillFx(); 
       PreloadGlobalFx();
       SetupSkillInfo(); 
       SetupSkillNames();
       SetupPassiveNames();
       SetupPassiveActives();
       SetupTalks();
       SetupRoundOrderList();
       SetupUltimateSkills();
       SetupCooldown(); 
       SetupAwakenTrait();
       SetupMonsterRecovery();
       // SetupPhaseActors is the last setup step in both EnterBattle and StartStage.
       SetupPhaseActors();

       // 코루틴 시작
       currentPhase = PlayPhase.StageSkill;
       // EnterBattle skips PlaybackToturial and InitProduce and starts the loop at StageSkill. The
       // enumerator is kept in battleRoutine so StopBattle can stop it by reference.
       battleRoutine = RunBattle();
       StartCoroutine(battleRoutine);
    }

    /// <summary>
    /// 스테이지 시작부터 배틀 시작
    /// </summary>
    public IEnumerator StartStage(ContentCategory pModeCommonType,
                                   int              pStageIndex)
    {
        // 전투 타입
        currentModeCommonType = pModeCommonType;

        // 초기 설정
        stageIndex = pStageIndex;
        // Same setup order as EnterBattle, but this path does not open BattlePlayDlg, set auto
        // play or speed, or write isTestMode. It always loads the stage's own background.
        SetupStage();
        SpawnCompanionModels();
        SetupDisplaySlots();
        SetupClassData();
        SetupShopItemList();
        SetupShop();
        SetupGlobalShop();
        SetupTargets();
        SetupTurns();
        SetupAwakenFx();
        SetupAwakenExp();
        SetupComponents();
        SetupUniqueSpawn();
        SetupMonsterEvent();
        SetupSpellTurns();
        SetupSpellGet();
        SetupSpawnList();
        SetupStageEvent();

        // 배경 설정
        LoadStageBackground();

        // 스킬 리소스 로딩
        PreloadSkillFx();
        PreloadGlobalFx();
        SetupSkillInfo(); 
        SetupSkillNames();
        SetupPassiveNames();
        SetupPassiveActives();
        SetupTalks();
        SetupRoundOrderList();
        SetupUltimateSkills();
        SetupCooldown();
        SetupAwakenTrait();
        SetupMonsterRecovery();
        SetupPhaseActors();

        // The battle itself starts in StartPlaybackTutorial, once the loading has finished.
        yield return null;
        // After one more frame it waits for Unity to unload assets that nothing references any
        // longer. It then forces a full managed collection and blocks until pending finalizers
        // have run, so the caller resumes only after the loading spike has been cleaned up.
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
    }

    /// <summary>
    /// 전투 정지
    /// </summary>
    public void StopBattle()
    {
        // 코루틴 모두 중자
        StopAllCoroutines();

        // 메모리 정리
        routineQueue.Clear();
        // The queue is cleared first, so routines that were enqueued but never started are
        // dropped. StopAllCoroutines already stops the coroutines this component started; the
        // explicit StopCoroutine calls and the nulling also clear the stored references, so
        // currentRoutine and battleRoutine read null afterwards.
        if(currentRoutine != null)
        {
            StopCoroutine(currentRoutine);
            currentRoutine = null;
        }

        if(battleRoutine != null)
        {
            StopCoroutine(battleRoutine);
            battleRoutine = null;
        }

        // Clearing the record here means the next battle does not carry over data recorded in this
        // one.
        battleRecord.Clear();

        // 재생 관련 정리
        if (PELRINEXMonoSingleton<BattleRouteManager>.HasInstance)
            PELRINEXMonoSingleton<BattleRouteManager>.Instance.DestroySingleton();

        // Each manager is destroyed only when HasInstance reports it exists, so managers a battle
        // never created are skipped. The managers are grouped into playback, actor and skill
        // blocks, and this order is the order of destruction.
        if (PELRINEXMonoSingleton<BattleInputManager>.HasInstance)
            PELRINEXMonoSingleton<BattleInputManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleMiseensceneFxManager>.HasInstance)
            PELRINEXMonoSingleton<BattleMiseensceneFxManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleMiseensceneScreenManager>.HasInstance)
            PELRINEXMonoSingleton<BattleMiseensceneScreenManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattlePassiveActiveManager>.HasInstance)
            PELRINEXMonoSingleton<BattlePassiveActiveManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleBackgroundManager>.HasInstance)
            PELRINEXMonoSingleton<BattleBackgroundManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleBossBGManager>.HasInstance)
            PELRINEXMonoSingleton<BattleBossBGManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleBossCardFrameManager>.HasInstance)
            PELRINEXMonoSingleton<BattleBossCardFrameManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleStageManager>.HasInstance)
            PELRINEXMonoSingleton<BattleStageManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattlePhaseManager>.HasInstance)
            PELRINEXMonoSingleton<BattlePhaseManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleQuestManager>.HasInstance)
            PELRINEXMonoSingleton<BattleQuestManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleSpawnListManager>.HasInstance)
            PELRINEXMonoSingleton<BattleSpawnListManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleTeamManager>.HasInstance)
            PELRINEXMonoSingleton<BattleTeamManager>.Instance.DestroySingleton();

        // 전투 액터 관련 정리
        if (PELRINEXMonoSingleton<BattleComponentManager>.HasInstance)
            PELRINEXMonoSingleton<BattleComponentManager>.Instance.DestroySingleton();

        // Actor-level managers come next: components, awaken, class, card and character models,
        // display slots, particles, positions, targets, turns and upgrade steps. These are the
        // pools the Setup methods filled.
        if (PELRINEXMonoSingleton<BattleActorAwakenExpManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorAwakenExpManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorAwakenFxManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorAwakenFxManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorAwakenManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorAwakenManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorClassManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorClassManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorModelCardManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorModelCardManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorModelCharacterManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorModelCharacterManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorDisplaySlotManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorDisplaySlotManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorParticleManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorParticleManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorPosManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorPosManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorTargetManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorTargetManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorTurnManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorTurnManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorUpgradeStepManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorUpgradeStepManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActorAwakenFxManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActorAwakenFxManager>.Instance.DestroySingleton();

        // 스킬 관련 정리
        if (PELRINEXMonoSingleton<BattleCommonSkillManager>.HasInstance)
            PELRINEXMonoSingleton<BattleCommonSkillManager>.Instance.DestroySingleton();

        // The skill-related block also destroys PlaybackTutorialManager, so a tutorial started by
        // PlaybackTutorialRoutine does not outlive the battle.
        if (PELRINEXMonoSingleton<BattleAIManager>.HasInstance)
            PELRINEXMonoSingleton<BattleAIManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleAwakenManager>.HasInstance)
            PELRINEXMonoSingleton<BattleAwakenManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleAwakenPassiveNameManager>.HasInstance)
            PELRINEXMonoSingleton<BattleAwakenPassiveNameManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleRoundOrderListManager>.HasInstance)
            PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleSkillInfoManager>.HasInstance)
            PELRINEXMonoSingleton<BattleSkillInfoManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleSkillManager>.HasInstance)
            PELRINEXMonoSingleton<BattleSkillManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleSkillNameManager>.HasInstance)
            PELRINEXMonoSingleton<BattleSkillNameManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleActiveSkillListManager>.HasInstance)
            PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleEffectManager>.HasInstance)
            PELRINEXMonoSingleton<BattleEffectManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleSpellTurnManager>.HasInstance)
            PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleSpellGetManager>.HasInstance)
            PELRINEXMonoSingleton<BattleSpellGetManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleTalkManager>.HasInstance)
            PELRINEXMonoSingleton<BattleTalkManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleUltimateSkillManager>.HasInstance)
            PELRINEXMonoSingleton<BattleUltimateSkillManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<PlaybackTutorialManager>.HasInstance)
            PELRINEXMonoSingleton<PlaybackTutorialManager>.Instance.DestroySingleton();

        if (PELRINEXMonoSingleton<BattleUpgradeNameManager>.HasInstance)
            PELRINEXMonoSingleton<BattleUpgradeNameManager>.Instance.DestroySingleton();
    }

    /// <summary>
    /// 전투 재생 튜토리얼 시작 
    /// </summary>
    public void StartPlaybackTutorial()
    {
        // 입력 잠궈둠
        PELRINEXMonoSingleton<BattleInputManager>.Instance.SetInputState(BattleInputManager.InputState.None);

        // 준비
        currentPhase = PlayPhase.PlaybackToturial;
        // Starts the loop at PlaybackToturial, so PlaybackTutorialManager runs before InitProduce
        // and the normal phases. Input is set to None just before this, so the player cannot act
        // during playback. This is the call expected once StartStage has finished loading.
        battleRoutine = RunBattle();
        StartCoroutine(battleRoutine);
    }

    /// <summary>
    /// 전투 종료 처리
    /// </summary>
    public void EndBattle(PlayPhase pResult)
    {
        // FindDialog is used instead of OpenDialog, so the battle dialog must still be open when
        // the battle ends.
        BattlePlayDlg battlePlayDlg = UiHelper.FindDialog<BattlePlayDlg>();
        battlePlayDlg.StopTimer();
        // Input is locked before the result is handed to BattlePhaseManager, so nothing can be
        // entered while HandleBattleResult runs. pResult is the Victory or Defeat value that
        // BattleEndRoutine passes in.
        PELRINEXMonoSingleton<BattleInputManager>.Instance.SetInputState(BattleInputManager.InputState.None);
        PELRINEXMonoSingleton<BattlePhaseManager>.Instance.HandleBattleResult(pResult);
    }
 
    /// <summary>
    /// 진행 코루틴 추가
    /// </summary>
    public void EnqueueCoroutine(System.Collections.IEnumerator skillRoutineEntry)
    {
        // Routines are not started here. They wait until the running phase routine or the
        // RunQueuedRoutines call after it dequeues them, so anything enqueued during a phase runs
        // before the battle moves to its next phase.
        routineQueue.Enqueue(skillRoutineEntry);
    }

    //==============================================================================
    // 코루틴 전투 진행
    //==============================================================================
    private System.Collections.IEnumerator                      RunBattle()
    {
        // Each pass runs the routine for currentPhase, which sets the next phase, and then runs
        // the queue. A normal run goes StageSkill, PhaseStart, then PhaseUpdate (repeated while
        // TryPlayTurnUpdate returns false), PhaseEnd, and back to PhaseStart, until PhaseEnd sets
        // Victory or Defeat and the while test stops the loop.
        while (!IsBattleOver())
        {
            switch (currentPhase)
            {
                case PlayPhase.PlaybackToturial:
                    // In a Unity coroutine, yielding an IEnumerator runs it nested inside this
                    // one, so the loop waits until the phase routine has finished and set the next
                    // phase.
                    yield return PlaybackTutorialRoutine();
                    break;

                case PlayPhase.InitProduce:
                    yield return InitProduceRoutine();
                    break;

                case PlayPhase.StageSkill:
                    yield return StageSkillRoutine();
                    break;

                case PlayPhase.PhaseStart:
                    yield return PhaseStartRoutine();
                    break;

                case PlayPhase.PhaseUpdate:
                    yield return PhaseUpdateRoutine();
                    break;

                case PlayPhase.PhaseEnd:
                    yield return PhaseEndRoutine();
                    break;
                default:
                    // None, Victory and Defeat have no case; Victory and Defeat never reach here
                    // because the while test stops first. Because currentPhase stays unchanged, an
                    // unhandled value is reported again on every pass, once per frame.
                    string state = string.Format("{0}의 {1} 설정이 되어 있지않습니다", typeof(PlayPhase), currentPhase);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, state, 1);
                    yield return null;
                    break;
            }
           
            // When the queue is empty RunQueuedRoutines still waits one frame, so every pass of
            // the loop lasts at least one frame after its phase routine.
            yield return RunQueuedRoutines(); // 전투 진행 시 큐에 담겨있는 Ienumerator가 실행 될 때까지 대기
        }

        // Runs exactly once, after the loop, with currentPhase holding Victory or Defeat.
        yield return BattleEndRoutine();
    }

    //==============================================================================
    // 전투 종료 여부
    //==============================================================================
    private bool                        IsBattleOver()
    {
        // Victory and Defeat are the only end states. Every other value, None included, keeps
        // RunBattle looping.
        if(currentPhase == PlayPhase.Victory || currentPhase == PlayPhase.Defeat)
            return true;

        return false;
    }

    //==============================================================================
    // 전투 재생 튜토리얼
    //==============================================================================
    private System.Collections.IEnumerator                      PlaybackTutorialRoutine()
    {
        // Waits a frame, then starts the tutorial for this mode and stage. It polls once per frame
        // while IsStepStarted returns true and moves to InitProduce once it returns false.
        yield return null;
        PELRINEXMonoSingleton<PlaybackTutorialManager>.Instance.StartTutorial(currentModeCommonType, stageIndex);
        while (PELRINEXMonoSingleton<PlaybackTutorialManager>.Instance.IsStepStarted())
            yield return null;
        currentPhase = PlayPhase.InitProduce;
    }

    //==============================================================================
    // 전투 초기 생성
    //==============================================================================
    private System.Collections.IEnumerator                      InitProduceRoutine()
    {
        // Waits until the current frame has finished rendering before moving on, so what setup
        // created has been drawn once before the stage skill step.
        yield return new WaitForEndOfFrame();
        currentPhase = PlayPhase.StageSkill;
    }

    //==============================================================================
    // 초기 스테이지 스킬발동 데이터 보내기
    //==============================================================================
    private System.Collections.IEnumerator                      StageSkillRoutine()
    {
        // The extra frames before and after StartBattle separate it from the previous phase and
        // from PhaseStart. Routines that StartBattle enqueues are run by the RunQueuedRoutines
        // call that follows this routine in RunBattle.
        yield return null;

        // 컴패니언 액터 설정
        PELRINEXMonoSingleton<BattlePhaseManager>.Instance.StartBattle();

        // 타이머 시작 및 스파인 표시
        BattlePlayDlg battlePlayDlg = UiHelper.FindDialog<BattlePlayDlg>();
        // The timer starts here and is stopped in EndBattle, so it covers the battle from the
        // stage skill step until the result.
        battlePlayDlg.StartTimer();
        battlePlayDlg.ShowAllSpines();

        yield return null;
        currentPhase = PlayPhase.PhaseStart;
    }

    //==============================================================================
    // 페이즈 시작
    //==============================================================================
    private System.Collections.IEnumerator                      PhaseStartRoutine()
    {
        yield return null;

        // The phaseIndex read right after StartPhase picks the background music, and PlayPhaseBgm
        // treats it as starting at 1.
        PELRINEXMonoSingleton<BattlePhaseManager>.Instance.StartPhase();
        PlayPhaseBgm(PELRINEXMonoSingleton<BattlePhaseManager>.Instance.phaseIndex);
        // Routines enqueued by StartPhase, or earlier, run here one after another before
        // PhaseUpdate begins. Yielding the Coroutine returned by StartCoroutine makes each one
        // finish before the next is dequeued.
        while(routineQueue.Count != 0)
        {
            currentRoutine = routineQueue.Dequeue();
            yield return StartCoroutine(currentRoutine);
        }

        currentPhase = PlayPhase.PhaseUpdate;
    }

    //==============================================================================
    // 페이즈 진행중
    //==============================================================================
    private System.Collections.IEnumerator                      PhaseUpdateRoutine()
    {
        yield return null;

        // RunCurrentPhase may enqueue action routines, and the loop below runs them all before
        // TryPlayTurnUpdate is asked whether the phase is done.
        PELRINEXMonoSingleton<BattlePhaseManager>.Instance.RunCurrentPhase();

        while (routineQueue.Count != 0)
        {
            currentRoutine = routineQueue.Dequeue();
            yield return StartCoroutine(currentRoutine);
        }

        // The phase ends only when TryPlayTurnUpdate returns true. Otherwise currentPhase stays
        // PhaseUpdate and RunBattle calls this routine again on its next pass, so each turn update
        // gets its own pass.
        if (PELRINEXMonoSingleton<BattlePhaseManager>.Instance.TryPlayTurnUpdate())
            currentPhase = PlayPhase.PhaseEnd;
    }

    //==============================================================================
    // 페이즈 종료
    //==============================================================================
    private System.Collections.IEnumerator                      PhaseEndRoutine()
    {
        yield return null;

        // The first-team check comes first, so if HasFirstTeamPending and HasSecondTeamPending are
        // both true the result is Defeat. Only when both are false does EndPhase run and the loop
        // return to PhaseStart for the next phase.
        if(PELRINEXMonoSingleton<BattlePhaseManager>.Instance.HasFirstTeamPending())
        {
            currentPhase = PlayPhase.Defeat;

            var sound = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetSoundScriptable();
            // An id of 0 in the sound scriptable means no track for this result, and background
            // music is stopped instead. Defeat reads BattleAlternateId, while Victory below reads
            // BattleSoundId.
            if (sound.BattleAlternateId != 0)
                PELRINEXMonoSingleton<SoundManager>.Instance.PlayBackgroundMusicById(sound.BattleAlternateId);
            else
                PELRINEXMonoSingleton<SoundManager>.Instance.StopBackgroundMusic();
           
        }
        else if(PELRINEXMonoSingleton<BattlePhaseManager>.Instance.HasSecondTeamPending()) 
        {
            currentPhase = PlayPhase.Victory;

            var sound = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetSoundScriptable();
            if (sound.BattleSoundId != 0)
                PELRINEXMonoSingleton<SoundManager>.Instance.PlayBackgroundMusicById(sound.BattleSoundId);
            else
                PELRINEXMonoSingleton<SoundManager>.Instance.StopBackgroundMusic();
        }
        else
        {
            // EndPhase runs before the phase returns to PhaseStart, and the next StartPhase then
            // picks its own background music through PlayPhaseBgm.
            PELRINEXMonoSingleton<BattlePhaseManager>.Instance.EndPhase();

            currentPhase = PlayPhase.PhaseStart;
        }
    }

    //==============================================================================
    // 코루틴 진행 (액션 코루틴이 있을 때)
    //==============================================================================
    private System.Collections.IEnumerator                      RunQueuedRoutines()
    {
        // When the queue is empty it waits exactly one frame. Otherwise it runs the routines in
        // order and waits for each. Count is checked again before each dequeue, so a routine that
        // enqueues more work has that work run in the same call.
        if(routineQueue.Count == 0)
        {
            yield return null;
        }
        else
        {
            while (routineQueue.Count != 0)
            {
                currentRoutine = routineQueue.Dequeue();
                yield return StartCoroutine(currentRoutine);
            }
        }
        
    }

    //==============================================================================
    // 전투 종료후 관련
    //==============================================================================
    private System.Collections.IEnumerator                      BattleEndRoutine()
    {
        yield return null;

        // Battles started by EnterBattle set isTestMode and stop here with no result handling. For
        // the others, EndBattle runs, the routines it enqueued are run, and the result is reported
        // with the phase index, the total turn count and an empty log list.
        if (!isTestMode)
        {
            EndBattle(currentPhase);
            yield return RunQueuedRoutines();

            List<Json.JSONNode> logNodeList = new List<Json.JSONNode>();
            PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.ReportBattleResult(currentPhase,
                                    PELRINEXMonoSingleton<BattlePhaseManager>.Instance.phaseIndex,
                                    BattlePhaseManager.totalTurnCount,
                                    logNodeList);
        }
    }

    //==============================================================================
    // 스테이지 설정
    //==============================================================================
    private void                        SetupStage()
    {
        // 스테이지 초기화
        PELRINEXMonoSingleton<BattleStageManager>.Instance.SetStage(currentModeCommonType, stageIndex);
    }

    //==============================================================================
    // 배틀 컴패니언 생성
    //==============================================================================
    private void                        SpawnCompanionModels()
    {
        // Counts actors per companion title inside each team and keeps the highest count any
        // single team reaches, then adds that many models. Models are shared across teams, not
        // summed. Example: team 1 has two of title A, team 2 has three of A and one of B, so three
        // A models and one B model are added.
        int companionIndex = 0;
        string code = string.Empty;
        BattleTeamManager.TeamCompanion teamData = null;
        Dictionary<string, int> tempDic = new Dictionary<string, int>();    // 동일 종족 카운트
        Dictionary<string, int> maxDic = new Dictionary<string, int>();     // 팀에 있는 동일 종족 최대 카운트
        // Maps each title to the first companion index met with it. Every model added for that
        // title uses that index, even if later actors with the same title have other indexes.
        Dictionary<string, int> companionIndexDic = new Dictionary<string, int>();

        // 컴패니언 머리만 Ally 몬스터 
        var allyTeams = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();

        for (int x = 0; x < allyTeams.GetCount(); ++x)
        {
            // Cleared for each team so tempDic holds that team's counts only. maxDic keeps the
            // running maximum across teams.
            tempDic.Clear();

            teamData = allyTeams.GetTeam(x);
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionIndex = teamData.pActorList[y].baseData.index;
                code = Companion.GetCompanionTitle(companionIndex);
                if (tempDic.ContainsKey(code))
                {
                    tempDic[code] = tempDic[code] + 1;
                }
                else
                    tempDic.Add(code, 1);

                if (!companionIndexDic.ContainsKey(code))
                    companionIndexDic.Add(code, companionIndex);
            }
            // Merges this team's counts into maxDic with Mathf.Max. A title seen for the first
            // time is added with its count.
            foreach (var iter in tempDic)
            {
                code = iter.Key;
                if (maxDic.ContainsKey(code))
                {
                    maxDic[code] = Mathf.Max(maxDic[code], iter.Value);
                }
                else
                    maxDic.Add(code, iter.Value);
            }
        }

        // Every ally title gets card models of type Ally, whatever its group. Group only matters
        // for enemies below.
        foreach (var iter in maxDic)
        {
            code = iter.Key;
            for(int repeatCount = iter.Value,i=0; i < repeatCount; ++i)
            {
                companionIndex = companionIndexDic[code];
                PELRINEXMonoSingleton<BattleActorModelCardManager>.Instance.AddCard(companionIndex, CompanionActor.ActorType.Ally);
            }
        }

        // 아군 숫자를 저장 후 Enemy 스폰을 시도하기 전 딕셔너리 리셋
        teamData = null;
        // The maps are reset so ally and enemy counts and indexes never mix. A title that appears
        // on both sides is counted, and gets models, separately for each side.
        tempDic.Clear();
        maxDic.Clear();
        companionIndexDic.Clear();

        // 컴패니언 머리만 Enemy 몬스터 
        var enemyTeams = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();

        for (int x = 0; x < enemyTeams.GetCount(); ++x)
        {
            tempDic.Clear();

            teamData = enemyTeams.GetTeam(x);
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionIndex = teamData.pActorList[y].baseData.index;
                code = Companion.GetCompanionTitle(companionIndex);

                if (tempDic.ContainsKey(code))
                {
                    tempDic[code] = tempDic[code] + 1;
                }
                else
                    tempDic.Add(code, 1);

                if (!companionIndexDic.ContainsKey(code))
                    companionIndexDic.Add(code, companionIndex);
            }
            foreach (var iter in tempDic)
            {
                code = iter.Key;
                if (maxDic.ContainsKey(code))
                {
                    maxDic[code] = Mathf.Max(maxDic[code], iter.Value);
                }
                else
                    maxDic.Add(code, iter.Value);
            }
        }
        CompanionData2 companionData = null;

        foreach (var iter in maxDic)
        {
            code = iter.Key;
            for (int repeatCount = iter.Value, i = 0; i < repeatCount; ++i)
            {
                companionIndex = companionIndexDic[code];
                companionData = Singleton<CompanionTable>.Instance.GetData(companionIndex);

                // The enemy's group picks the model: Common gets a card of type Enemy, the two
                // boss groups get a full character of type Boss, and any other group is reported
                // as an enum-setting error and gets no model.
                switch (companionData.Group)
                {
                    case NoticeCategory.Common:
                        PELRINEXMonoSingleton<BattleActorModelCardManager>.Instance.AddCard(companionIndex, CompanionActor.ActorType.Enemy);
                        break;

                    // 몸통은 보스 몬스터용
                    case NoticeCategory.Boss_Element:
                    case NoticeCategory.Boss_AncientGod:
                        PELRINEXMonoSingleton<BattleActorModelCharacterManager>.Instance.AddCharacter(companionIndex, CompanionActor.ActorType.Boss);
                        break;
                    default:
                        string state = string.Format("CompanionIndex {0}의 {1} 설정이 되어 있지 않습니다", companionIndex, companionData.Group);
                        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, state, 1);
                        break;
                }
            }
        }

        // 정리
        teamData = null;
        tempDic.Clear();
        maxDic.Clear();
        companionIndexDic.Clear();
    }

    //==============================================================================
    // 슬롯 세팅
    //==============================================================================
    private void                        SetupDisplaySlots()
    {
        // The pool size is the largest ally team plus the largest enemy team, so it covers the
        // biggest roster from each side. Example: ally teams of 4 and 5 and enemy teams of 3 and 6
        // give 5 + 6 = 11 slots.
        BattleTeamManager.TeamCompanion teamData = null;

        int maxCountAlly = 0;
        int maxCountEnemy = 0;

        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);

            maxCountAlly = Mathf.Max(maxCountAlly, teamData.pActorList.Count);
        }

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);

            maxCountEnemy = Mathf.Max(maxCountEnemy, teamData.pActorList.Count);
        }

        // 슬롯세팅
        int maxCount = maxCountAlly + maxCountEnemy;
        PELRINEXMonoSingleton<BattleActorDisplaySlotManager>.Instance.CreatePool(maxCount);
    }

    //==============================================================================
    // 클래스 데이터 세팅
    //==============================================================================
    private void                        SetupClassData()
    {
        // Same sizing as SetupDisplaySlots, largest ally team plus largest enemy team, applied to
        // class data. Example: one ally team of 5 and enemy teams of 2, 4 and 1 give 5 + 4 = 9
        // entries.
        BattleTeamManager.TeamCompanion teamData = null;

        int maxCountAlly = 0;
        int maxCountEnemy = 0;

        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);

            maxCountAlly = Mathf.Max(maxCountAlly, teamData.pActorList.Count);
        }

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);
            
            maxCountEnemy = Mathf.Max(maxCountEnemy, teamData.pActorList.Count);
        }

        int maxCount = maxCountAlly + maxCountEnemy;
        PELRINEXMonoSingleton<BattleActorClassManager>.Instance.CreatePool(maxCount);
    }

    //==============================================================================
    // 배틀상점 아이템 리스트 - 배틀 시작하기 전에 따로 요청
    //==============================================================================
    private void                        SetupShopItemList()
    {
    }

    //==============================================================================
    // 배틀상점 - 배틀 시작하기 전에 따로 요청
    //==============================================================================
    private void                        SetupShop()
    {
    }

    //==============================================================================
    // 배틀글로벌 상점 - 배틀 시작하기 전에 따로 요청
    //==============================================================================
    private void                        SetupGlobalShop()
    {        
    }

    //==============================================================================
    // 타겟 저장공간 세팅
    //==============================================================================
    private void                        SetupTargets()
    {
        // Target storage uses the same sum of the largest ally team and the largest enemy team.
        // With no teams on either side the count passed is 0.
        BattleTeamManager.TeamCompanion teamData = null;

        int maxCountAlly = 0;
        int maxCountEnemy = 0;

        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);

            maxCountAlly = Mathf.Max(maxCountAlly, teamData.pActorList.Count);
        }

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);

            maxCountEnemy = Mathf.Max(maxCountEnemy, teamData.pActorList.Count);
        }

        // 슬롯세팅
        int maxCount = maxCountAlly + maxCountEnemy;
        PELRINEXMonoSingleton<BattleActorTargetManager>.Instance.CreateTargets(maxCount);
    }

    //==============================================================================
    // 턴 저장공간 세팅
    //==============================================================================
    private void                        SetupTurns()
    {
        // Builds per-group maxima separately for allies and enemies, then creates turn storage for
        // each group. On the ally side only Common is handled; an ally actor of any other group is
        // reported as an enum-setting error and gets no turn storage.
        BattleTeamManager.TeamCompanion teamData = null;
        NoticeCategory companionTeamType;

        Dictionary<NoticeCategory, int> tempDic = new Dictionary<NoticeCategory, int>();
        Dictionary<NoticeCategory, int> maxDic = new Dictionary<NoticeCategory, int>();

        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            tempDic.Clear();

            teamData = teamDataDic.GetTeam(x);
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionTeamType = teamData.pActorList[y].baseData.companionTeamType;
                if (tempDic.ContainsKey(companionTeamType))
                {
                    tempDic[companionTeamType] = tempDic[companionTeamType] + 1;
                }
                else
                    tempDic.Add(companionTeamType, 1);
            }

            foreach (var iter in tempDic)
            {
                companionTeamType = iter.Key;
                if (maxDic.ContainsKey(companionTeamType))
                {
                    maxDic[companionTeamType] = Mathf.Max(maxDic[companionTeamType], iter.Value);
                }
                else
                    maxDic.Add(companionTeamType, iter.Value);
            }
        }

        // Example: ally teams with 4 and 5 Common actors give one CreateTurns call of type Ally
        // with 5. If a boss group appears on the ally side, it is reported instead.
        foreach (var iter in maxDic)
        {
            companionTeamType = iter.Key;
            int findIndex = iter.Value;

            switch (companionTeamType)
            {
                case NoticeCategory.Common:
                    PELRINEXMonoSingleton<BattleActorTurnManager>.Instance.CreateTurns(CompanionActor.ActorType.Ally, findIndex);
                    break;

                default:
                    string state = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", companionTeamType.GetType().Name, companionTeamType);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, state, 1);
                    break;
            }
        }

        // maxDic is cleared between the ally and enemy passes so the enemy counts start from
        // nothing.
        tempDic.Clear();
        maxDic.Clear();

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            tempDic.Clear();
            teamData = teamDataDic.GetTeam(x);

            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionTeamType = teamData.pActorList[y].baseData.companionTeamType;
                if (tempDic.ContainsKey(companionTeamType))
                {
                    tempDic[companionTeamType] = tempDic[companionTeamType] + 1;
                }
                else
                    tempDic.Add(companionTeamType, 1);
            }

            foreach (var iter in tempDic)
            {
                companionTeamType = iter.Key;
                if (maxDic.ContainsKey(companionTeamType))
                {
                    maxDic[companionTeamType] = Mathf.Max(maxDic[companionTeamType], iter.Value);
                }
                else
                    maxDic.Add(companionTeamType, iter.Value);
            }
        }

        // Example: enemy teams [3 Common] and [2 Common, 1 Boss_Element] give Enemy turns with 3
        // and Boss turns with 1. If both boss groups are present, CreateTurns of type Boss is
        // called once for each group.
        foreach (var iter in maxDic)
        {
            companionTeamType = iter.Key;
            int findIndex = iter.Value;

            switch (companionTeamType)
            {
                case NoticeCategory.Common:
                    PELRINEXMonoSingleton<BattleActorTurnManager>.Instance.CreateTurns(CompanionActor.ActorType.Enemy, findIndex);
                    break;
                // Enemy turn storage covers common, element boss and ancient god boss types.
                case NoticeCategory.Boss_Element:
                case NoticeCategory.Boss_AncientGod:
                    PELRINEXMonoSingleton<BattleActorTurnManager>.Instance.CreateTurns(CompanionActor.ActorType.Boss, findIndex);
                    break;

                default:
                    string state = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", companionTeamType.GetType().Name, companionTeamType);
                    PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, state, 1);
                    break;
            }
        }
        
        tempDic.Clear();
        maxDic.Clear();
    }

    //==============================================================================
    // 진행내역 데이터 저장 공간 세팅
    //==============================================================================
    private void                        SetupAwakenFx()
    {
        // Only Common counts decide the pool size: the largest Common count on any ally team plus
        // the largest on any enemy team. Example: ally teams with 5 and 3 Common and an enemy team
        // with 2 Common and 1 boss give 5 + 2 = 7.
        BattleTeamManager.TeamCompanion teamData = null;
        NoticeCategory companionTeamType;
        Dictionary<NoticeCategory, int> tempDic = new Dictionary<NoticeCategory, int>();
        Dictionary<NoticeCategory, int> allyMaxDic = new Dictionary<NoticeCategory, int>();
        Dictionary<NoticeCategory, int> enemyMaxDic = new Dictionary<NoticeCategory, int>();

        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            tempDic.Clear();

            teamData = teamDataDic.GetTeam(x);
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionTeamType = teamData.pActorList[y].baseData.companionTeamType;
                if (tempDic.ContainsKey(companionTeamType))
                {
                    tempDic[companionTeamType] = tempDic[companionTeamType] + 1;
                }
                else
                    tempDic.Add(companionTeamType, 1);
            }

            foreach (var iter in tempDic)
            {
                companionTeamType = iter.Key;
                if (allyMaxDic.ContainsKey(companionTeamType))
                {
                    allyMaxDic[companionTeamType] = Mathf.Max(allyMaxDic[companionTeamType], iter.Value);
                }
                else
                    allyMaxDic.Add(companionTeamType, iter.Value);
            }
        }

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            tempDic.Clear();

            teamData = teamDataDic.GetTeam(x);
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionTeamType = teamData.pActorList[y].baseData.companionTeamType;
                if (tempDic.ContainsKey(companionTeamType))
                {
                    tempDic[companionTeamType] = tempDic[companionTeamType] + 1;
                }
                else
                    tempDic.Add(companionTeamType, 1);
            }

            foreach (var iter in tempDic)
            {
                companionTeamType = iter.Key;
                if (enemyMaxDic.ContainsKey(companionTeamType))
                {
                    enemyMaxDic[companionTeamType] = Mathf.Max(enemyMaxDic[companionTeamType], iter.Value);
                }
                else
                    enemyMaxDic.Add(companionTeamType, iter.Value);
            }
        }

        int findCount = 0;
        if (allyMaxDic.ContainsKey(NoticeCategory.Common))
            findCount += allyMaxDic[NoticeCategory.Common];

        if (enemyMaxDic.ContainsKey(NoticeCategory.Common))
            findCount += enemyMaxDic[NoticeCategory.Common];

        // If neither side has a Common actor the count stays 0 and no pool is created.
        if (findCount != 0)
            PELRINEXMonoSingleton<BattleActorAwakenFxManager>.Instance.CreatePool(findCount);
    }

    //==============================================================================
    // 전투 경험치 획득 저장공간 세팅
    //==============================================================================
    private void                        SetupAwakenExp()
    {
        // Same sum of largest ally team and largest enemy team as the slot and target setups.
        // Example: ally teams of 3 and enemy teams of 6 give a pool of 9.
        BattleTeamManager.TeamCompanion teamData = null;

        int maxCountAlly = 0;
        int maxCountEnemy = 0;

        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);
            maxCountAlly = Mathf.Max(maxCountAlly, teamData.pActorList.Count);
        }

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);
            maxCountEnemy = Mathf.Max(maxCountEnemy, teamData.pActorList.Count);
        }

        // 슬롯세팅
        int maxCount = maxCountAlly + maxCountEnemy;
        PELRINEXMonoSingleton<BattleActorAwakenExpManager>.Instance.CreatePool(maxCount);
    }

    //==============================================================================
    // 컴포넌트 데이터 설정 컴패니언 액터 설정 후에 설정해줘야 한다
    //==============================================================================
    private void                        SetupComponents()
    {
        // Gauge pools are sized from the rosters. Ally HP and ally action stamina both use the
        // largest ally team, whatever group. Enemy gauges are chosen per group (Common, element
        // boss, ancient god boss) and use the largest count of that gauge on any single enemy
        // team.
        BattleTeamManager.TeamCompanion teamData = null;
        NoticeCategory companionTeamType;
        BattleGauge componentType;
        BattleGauge actionComponentType;
        Dictionary<BattleGauge, int> tempDic = new Dictionary<BattleGauge, int>();
        Dictionary<BattleGauge, int> maxDic = new Dictionary<BattleGauge, int>();
        Dictionary<BattleGauge, int> tempActionDic = new Dictionary<BattleGauge, int>();
        Dictionary<BattleGauge, int> maxActionDic = new Dictionary<BattleGauge, int>();

        var allyTeams = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();

        int maxAllyHPCount = 0;

        for (int x = 0; x < allyTeams.GetCount(); ++x)
        {
            teamData = allyTeams.GetTeam(x);
            maxAllyHPCount = Mathf.Max(maxAllyHPCount, teamData.pActorList.Count);
        }

        // Both ally gauges are added before the enemy pass with the largest ally team size, even
        // when that size is 0. The check before spawning then skips them.
        maxDic.Add(BattleGauge.CompanionAllyHP, maxAllyHPCount);
        maxActionDic.Add(BattleGauge.CompanionAllyActionStamina, maxAllyHPCount);

        var enemyTeams = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < enemyTeams.GetCount(); ++x)
        {
            teamData = enemyTeams.GetTeam(x);

            tempDic.Clear();
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionTeamType = teamData.pActorList[y].baseData.companionTeamType;
                switch (companionTeamType)
                {
                    case NoticeCategory.Common:
                        componentType = BattleGauge.CompanionEnemyHP;
                        break;
                    case NoticeCategory.Boss_Element:
                        componentType = BattleGauge.ElementBossHP;
                        break;
                    case NoticeCategory.Boss_AncientGod:
                        componentType = BattleGauge.AncientBossHP;
                        break;
                    default:
                        // In C#, continue inside a switch continues the enclosing for loop, so an
                        // enemy of any other group adds nothing to tempDic.
                        continue;
                }

                if (tempDic.ContainsKey(componentType))
                {
                    tempDic[componentType] = tempDic[componentType] + 1;
                }
                else
                    tempDic.Add(componentType, 1);
            }
            foreach (var iter in tempDic)
            {
                componentType = iter.Key;
                if (maxDic.ContainsKey(componentType))
                {
                    maxDic[componentType] = Mathf.Max(maxDic[componentType], iter.Value);
                }
                else
                    maxDic.Add(componentType, iter.Value);
            }

            // The action stamina pass walks the same actors a second time with its own per-team
            // map. Its per-group result matches the HP pass, one stamina gauge type for each HP
            // gauge type.
            tempActionDic.Clear();
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionTeamType = teamData.pActorList[y].baseData.companionTeamType;
                switch (companionTeamType)
                {
                    case NoticeCategory.Common:
                        actionComponentType = BattleGauge.CompanionEnemyActionStamina;
                        break;
                    case NoticeCategory.Boss_Element:
                        actionComponentType = BattleGauge.ElementBossActionStamina;
                        break;
                    case NoticeCategory.Boss_AncientGod:
                        actionComponentType = BattleGauge.AncientBossActionStamina;
                        break;
                    default:
                        continue;
                }

                if (tempActionDic.ContainsKey(actionComponentType))
                {
                    tempActionDic[actionComponentType] = tempActionDic[actionComponentType] + 1;
                }
                else
                    tempActionDic.Add(actionComponentType, 1);
            }
            foreach (var iter in tempActionDic)
            {
                actionComponentType = iter.Key;
                if (maxActionDic.ContainsKey(actionComponentType))
                {
                    maxActionDic[actionComponentType] = Mathf.Max(maxActionDic[actionComponentType], iter.Value);
                }
                else
                    maxActionDic.Add(actionComponentType, iter.Value);
            }
        }

        // 컴포넌트 데이터 설정
        int componentCount = 0;

        // 컴포넌트 HP설정
        foreach (var iter in maxDic)
        {
            componentType = iter.Key;

            componentCount = 0;

            if (maxDic.ContainsKey(componentType))
            {
                componentCount += maxDic[componentType];
            }

            // Gauges whose largest count is 0, for example the ally gauges when there are no ally
            // actors, are not spawned.
            if (componentCount > 0)
            {
                componentCount += maxDic[componentType];
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.SpawnComponents(componentType, componentCount);
            }
        }

        // 컴포넌트 행동력 설정
        foreach (var iter in maxActionDic)
        {
            actionComponentType = iter.Key;

            componentCount = 0;

            if (maxActionDic.ContainsKey(actionComponentType))
            {
                componentCount += maxActionDic[actionComponentType];
            }

            if (componentCount > 0)
            {
                componentCount += maxActionDic[actionComponentType];
                PELRINEXMonoSingleton<BattleComponentManager>.Instance.SpawnComponents(actionComponentType, componentCount);
            }
        }
    }

    //==============================================================================
    //유니크 스폰 체크 이관
    //==============================================================================
    private void                        SetupUniqueSpawn()
    {        
    }

    private void                        SetupMonsterEvent()
    {
    }

    //==============================================================================
    // 스폰 리스트 세팅
    //==============================================================================
    private void                        SetupSpawnList()
    {
        // The Common pool gets the largest ally team plus the largest Common count on any enemy
        // team. Each other group gets only its largest enemy count. Example: ally max 5 and enemy
        // teams [4 Common] and [2 Common, 1 Boss_AncientGod] give Common 5 + 4 = 9 and
        // Boss_AncientGod 1.
        BattleTeamManager.TeamCompanion teamData = null;
        NoticeCategory companionTeamType;
        int maxCountAlly = 0;
        Dictionary<NoticeCategory, int> tempDic = new Dictionary<NoticeCategory, int>();
        Dictionary<NoticeCategory, int> maxDic = new Dictionary<NoticeCategory, int>();

        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);
            maxCountAlly = Mathf.Max(maxCountAlly, teamData.pActorList.Count);
        }

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            tempDic.Clear();

            teamData = teamDataDic.GetTeam(x);
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionTeamType = teamData.pActorList[y].baseData.companionTeamType;
                if (tempDic.ContainsKey(companionTeamType))
                {
                    tempDic[companionTeamType] = tempDic[companionTeamType] + 1;
                }
                else
                    tempDic.Add(companionTeamType, 1);
            }

            foreach (var iter in tempDic)
            {
                companionTeamType = iter.Key;
                if (maxDic.ContainsKey(companionTeamType))
                {
                    maxDic[companionTeamType] = Mathf.Max(maxDic[companionTeamType], iter.Value);
                }
                else
                    maxDic.Add(companionTeamType, iter.Value);
            }
        }

        // Goes through every defined NoticeCategory value, not only the ones in maxDic, and
        // creates a pool only where the computed count is positive.
        System.Array categories = System.Enum.GetValues(typeof(NoticeCategory));
        for (int i = 0; i < categories.Length; ++i)
        {
            companionTeamType = (NoticeCategory)categories.GetValue(i);
            int spawnCount = 0;

            if (companionTeamType == NoticeCategory.Common)
                spawnCount += maxCountAlly;

            if (maxDic.ContainsKey(companionTeamType))
                spawnCount += maxDic[companionTeamType];

            if (spawnCount > 0)
                PELRINEXMonoSingleton<BattleSpawnListManager>.Instance.CreatePool(companionTeamType, spawnCount);
        }

        tempDic.Clear();
        maxDic.Clear();
    }

    private void                        SetupStageEvent()
    {
    }

    //==============================================================================
    // 스테이지 배경 설정
    //==============================================================================
    private void                        LoadStageBackground()
    {
        // Each mode reads its own stage table and a different field of the row as the background
        // index. A mode with no case reports an enum-setting error and returns without loading any
        // background.
        int backgroundIndex = 0;
        switch (currentModeCommonType)
        {
            case ContentCategory.Story:
                StoryStageData storyData = Singleton<StageRepository>.Instance.GetData(stageIndex);
                backgroundIndex = storyData.Flags;
                break;

            case ContentCategory.Element:
                ElementStageData elementData = Singleton<ElementTable2>.Instance.GetData(stageIndex);
                backgroundIndex = elementData.Rarity;
                break;

            case ContentCategory.AncientGod:
                AncientGodStageData ancientGodData = Singleton<AncientGodStageTable>.Instance.GetData(stageIndex);
                backgroundIndex = ancientGodData.Tag;
                break;

            case ContentCategory.Challenge:
                ChallengeStageData challengeData = Singleton<ChallengeStageTable>.Instance.GetData(stageIndex);
                backgroundIndex = challengeData.Tag;
                break;

            case ContentCategory.Arena:
                // The arena table is read through Get while the other tables use GetData, and its
                // background index comes from Slots.
                ArenaStageData arenaData = Singleton<ArenaStageTable>.Instance.Get(stageIndex);
                backgroundIndex = arenaData.Slots;
                break;

            case ContentCategory.SubStory:
                SaveRecord subStoryData = Singleton<SubStoryTable>.Instance.GetData(stageIndex);
                backgroundIndex = subStoryData.Tag;
                break;

            default:
                string state = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", currentModeCommonType.GetType().Name, currentModeCommonType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, state, 1);
                return;
        }

        // Reached only after one of the listed modes has set backgroundIndex.
        PELRINEXMonoSingleton<BattleBackgroundManager>.Instance.LoadBackground(backgroundIndex);
    }

    //==============================================================================
    // 스킬 Fx(캐스팅, 발동, 타격) 리소스 로딩 - 배틀 시작 전 로딩 해 도록 선 조치.
    //==============================================================================
    private void                        PreloadSkillFx()
    {
        // Collects effect codes from every skill of every actor on both sides and from the stage
        // skills, removing duplicates, and then spawns the effects before the battle starts. Cast
        // effects are spawned once per code, and fire effects as many times as the largest fire
        // frame count any skill gives that code.
        BattleTeamManager.TeamCompanion teamData = null;
        ActorData actorData = null;

        SkillData pelrinexSkillData = null;
        EffectData2 pelrinexSkillFxData = null;
        ProgressData skillEffectData = null;

        // 여러 함수에서 중복 선언했던 부분을 변수로 끌고 옴.====================
        List<string> castFxDataNameList = new List<string>(); // 스킬 캐스팅 fx 이름 리스트
        Dictionary<string, int> fireFxDataNameDic = new Dictionary<string, int>(); // 스킬 발동 fx 이름 리스트
        Dictionary<string, int> shotFxDataNameDic = new Dictionary<string, int>(); // 스킬 타격 fx 이름 리스트
        int frameCount = 0;
        // Handles one skill. A nonzero Width is looked up in SkillTable2 as the cast effect, a
        // nonzero ScaleX as the fire effect, and each nonzero entry of every shot effect's
        // secondaryIds as a shot effect; an id of 0 means none. Skills listed in ItemIds are
        // looked up in SkillTable3, and only their shot effects are collected.
        System.Action<SkillData> loop_CreateSkillFx = (actionPELRINEXSkillData) =>
        {
            // 캐스팅 데이터 여부 ====================
            if (actionPELRINEXSkillData.Width != 0)
            {
                pelrinexSkillFxData = Singleton<SkillTable2>.Instance.GetData(actionPELRINEXSkillData.Width);
                // Uses a linear search, so each cast effect code goes into the list at most once
                // however many skills share it.
                if (castFxDataNameList.FindIndex(x => x == pelrinexSkillFxData.skillFxCode) == -1)
                {
                    castFxDataNameList.Add(pelrinexSkillFxData.skillFxCode);
                }
            }

            // 발동 데이터 여부 ====================
            if (actionPELRINEXSkillData.ScaleX != 0)
            {
                pelrinexSkillFxData = Singleton<SkillTable2>.Instance.GetData(actionPELRINEXSkillData.ScaleX);
                // TryGetValue writes the stored count into frameCount, and the larger of the two
                // counts is kept. Example: skills with 3 and 5 fire frames that share one code
                // leave 5, so five fire effects are spawned for it.
                if (fireFxDataNameDic.TryGetValue(pelrinexSkillFxData.skillFxCode, out frameCount))
                {
                    fireFxDataNameDic[pelrinexSkillFxData.skillFxCode] = Mathf.Max(actionPELRINEXSkillData.fireFrameList.Count, frameCount);
                    //효과 중복 발동으로 데이터를 교체해버리던 로직을 전체 발동 프레임만큼 로딩하게 변경.
                }
                else
                {
                    fireFxDataNameDic.Add(pelrinexSkillFxData.skillFxCode, actionPELRINEXSkillData.fireFrameList.Count);
                }
            }

            // 샷 데이터 ====================
            for (int indexShot = 0; indexShot < actionPELRINEXSkillData.shotEffectList.Count; ++indexShot)
            {
                skillEffectData = actionPELRINEXSkillData.shotEffectList[indexShot];
                for (int indexCount = 0; indexCount < skillEffectData.secondaryIds.Count; ++indexCount)
                {
                    if (skillEffectData.secondaryIds[indexCount] != 0)
                    {
                        pelrinexSkillFxData = Singleton<SkillTable2>.Instance.GetData(skillEffectData.secondaryIds[indexCount]);
                        // For shot effects the value kept for a code is the largest primaryIds
                        // count among the shot entries that use it.
                        if (shotFxDataNameDic.TryGetValue(pelrinexSkillFxData.skillFxCode, out frameCount))
                        {
                            shotFxDataNameDic[pelrinexSkillFxData.skillFxCode] = Mathf.Max(skillEffectData.primaryIds.Count, frameCount);
                            //효과 중복 발동으로 데이터를 교체해버리던 로직을 샷횟수만큼 로딩하게 변경
                        }
                        else
                        {
                            shotFxDataNameDic.Add(pelrinexSkillFxData.skillFxCode, skillEffectData.primaryIds.Count);
                        }
                    }
                }
            }

            // 발동리스트 있으면 찾아서 샷만 넣어주기 ====================
            for (int indexPA = 0; indexPA < actionPELRINEXSkillData.ItemIds.Count; ++indexPA)
            {
                // ItemIds entries of 0 are skipped. Each nonzero one is looked up as a separate
                // skill whose shot effects go into the same shot map.
                if (actionPELRINEXSkillData.ItemIds[indexPA] != 0)
                {
                    SkillData activeSkillData = Singleton<SkillTable3>.Instance.GetData(actionPELRINEXSkillData.ItemIds[indexPA]);
                    for (int indexShot = 0; indexShot < activeSkillData.shotEffectList.Count; ++indexShot)
                    {
                        skillEffectData = activeSkillData.shotEffectList[indexShot];
                        for (int indexCount = 0; indexCount < skillEffectData.secondaryIds.Count; ++indexCount)
                        {
                            if (skillEffectData.secondaryIds[indexCount] != 0)
                            {
                                pelrinexSkillFxData = Singleton<SkillTable2>.Instance.GetData(skillEffectData.secondaryIds[indexCount]);
                                if (shotFxDataNameDic.TryGetValue(pelrinexSkillFxData.skillFxCode, out frameCount))
                                {
                                    shotFxDataNameDic[pelrinexSkillFxData.skillFxCode] = Mathf.Max(skillEffectData.primaryIds.Count, frameCount);
                                    //효과 중복 발동으로 데이터를 교체해버리던 로직을 샷횟수만큼 로딩하게 변경.
                                }
                                else
                                {
                                    shotFxDataNameDic.Add(pelrinexSkillFxData.skillFxCode, skillEffectData.primaryIds.Count);
                                }
                            }
                        }
                    }
                }
            }
            return;
        };

        // 아군 ====================
        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int indexTeam = 0; indexTeam < teamDataDic.GetCount(); ++indexTeam)
        {
            teamData = teamDataDic.GetTeam(indexTeam);
            for (int indexActor = 0; indexActor < teamData.pActorList.Count; ++indexActor)
            {
                actorData = teamData.pActorList[indexActor];

                // 스킬, 어빌 등등의 Fx를 찾고 미리 로딩시킨다.
                for (int indexSkill = 0; indexSkill < actorData.skillDataList.Count; ++indexSkill)
                {
                    // Each skill entry's Level value is used as the SkillTable3 key.
                    pelrinexSkillData = Singleton<SkillTable3>.Instance.GetData(actorData.skillDataList[indexSkill].Level);
                    loop_CreateSkillFx(pelrinexSkillData);
                }
            }
        }

        // 적 ====================
        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int indexTeam = 0; indexTeam < teamDataDic.GetCount(); ++indexTeam)
        {
            teamData = teamDataDic.GetTeam(indexTeam);
            for (int indexActor = 0; indexActor < teamData.pActorList.Count; ++indexActor)
            {
                actorData = teamData.pActorList[indexActor];

                // 스킬, 어빌 등등의 Fx를 찾고 미리 로딩시킨다.
                for (int indexSkill = 0; indexSkill < actorData.skillDataList.Count; ++indexSkill)
                {
                    pelrinexSkillData = Singleton<SkillTable3>.Instance.GetData(actorData.skillDataList[indexSkill].Level);
                    loop_CreateSkillFx(pelrinexSkillData);
                }
            }
        }

        // 무대스킬 ====================
        for (int indexSkill = 0; indexSkill < PELRINEXMonoSingleton<BattleStageManager>.Instance.StageIds.Count; ++indexSkill)
        {
            // The stage skill ids come from BattleStageManager, which SetupStage set up earlier in
            // both setup paths.
            pelrinexSkillData = Singleton<SkillTable3>.Instance.GetData(PELRINEXMonoSingleton<BattleStageManager>.Instance.StageIds[indexSkill]);
            loop_CreateSkillFx(pelrinexSkillData);
        }

        for (int indexCast = 0; indexCast < castFxDataNameList.Count; ++indexCast)
        {
            // Cast effects are spawned with a count of 1 and false for the last flag, which
            // Global_UnderShow rows set to true in PreloadGlobalFx.
            PELRINEXMonoSingleton<BattleEffectManager>.Instance.Spawn(EffectComponent.EffectKind.Cast, castFxDataNameList[indexCast], 1, false);
        }

        foreach (var iter in fireFxDataNameDic)
        {
            // Each fire effect code is spawned as many times as the largest fire frame count
            // recorded for it.
            PELRINEXMonoSingleton<BattleEffectManager>.Instance.Spawn(EffectComponent.EffectKind.Fire, iter.Key, iter.Value, false);
        }

        foreach (var iter in shotFxDataNameDic)
        {
            BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

            // Shot effects are spawned using the scriptable's fixed ShotFxCount for every code.
            PELRINEXMonoSingleton<BattleEffectManager>.Instance.Spawn(EffectComponent.EffectKind.Shot, iter.Key, battleScriptable.ShotFxCount, false);
        }

    }

    //==============================================================================
    // 글로벌 Fx 리소스 로딩
    //==============================================================================
    private void                        PreloadGlobalFx()
    {
        // Goes through every row of SkillTable2 and spawns GlobalFxCount instances for each row
        // whose usage is Global or Global_UnderShow. The last flag is true only for
        // Global_UnderShow, and rows with any other usage are skipped.
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

        EffectData2 pelrinexSkillFxData = null;
        var enumerator = Singleton<SkillTable2>.Instance.GetRows().Values.GetEnumerator();
        while(enumerator.MoveNext())
        {
            // The rows are read as an untyped collection and cast to EffectData2, so each row in
            // the table is expected to be of that type.
            pelrinexSkillFxData = (EffectData2)enumerator.Current;
            switch(pelrinexSkillFxData.usage)
            {
                case EffectDisplayMode.Global:
                case EffectDisplayMode.Global_UnderShow:
                    PELRINEXMonoSingleton<BattleEffectManager>.Instance.Spawn(EffectComponent.EffectKind.Global, pelrinexSkillFxData.skillFxCode, battleScriptable.GlobalFxCount, pelrinexSkillFxData.usage == EffectDisplayMode.Global_UnderShow);
                    break;
            }
        }
    }

    //==============================================================================
    // 주문 턴 저장공간 세팅
    //==============================================================================
    private void                        SetupSpellTurns()
    {
        // Ally spell turns are sized by the largest ally team and always filed under Common. Enemy
        // spell turns are created per group from the largest per-team count. Example: ally max 4
        // and enemy teams [3 Common] and [1 Boss_Element] give Ally Common 4, Enemy Common 3 and
        // Boss Boss_Element 1.
        BattleTeamManager.TeamCompanion teamData = null;
        NoticeCategory companionTeamType;
        int maxCountAlly = 0;
        Dictionary<NoticeCategory, int> tempDic = new Dictionary<NoticeCategory, int>();
        Dictionary<NoticeCategory, int> maxDic = new Dictionary<NoticeCategory, int>();

        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);
            maxCountAlly = Mathf.Max(maxCountAlly, teamData.pActorList.Count);
        }

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            tempDic.Clear();

            teamData = teamDataDic.GetTeam(x);
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionTeamType = teamData.pActorList[y].baseData.companionTeamType;
                if (tempDic.ContainsKey(companionTeamType))
                {
                    tempDic[companionTeamType] = tempDic[companionTeamType] + 1;
                }
                else
                    tempDic.Add(companionTeamType, 1);
            }

            foreach (var iter in tempDic)
            {
                companionTeamType = iter.Key;
                if (maxDic.ContainsKey(companionTeamType))
                {
                    maxDic[companionTeamType] = Mathf.Max(maxDic[companionTeamType], iter.Value);
                }
                else
                    maxDic.Add(companionTeamType, iter.Value);
            }
        }

        // With no ally actors the ally spell turns are skipped entirely.
        if (maxCountAlly > 0)
            PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.SpawnSpellTurns(CompanionActor.ActorType.Ally, NoticeCategory.Common, maxCountAlly);

        // Goes through every NoticeCategory value. Groups with no enemy actors have a count of 0
        // and are skipped before the switch, so the error branch is reached only for a group that
        // is actually present and has no case.
        System.Array categories = System.Enum.GetValues(typeof(NoticeCategory));
        for (int i = 0; i < categories.Length; ++i)
        {
            companionTeamType = (NoticeCategory)categories.GetValue(i);
            int findCount = 0;

            if (maxDic.ContainsKey(companionTeamType))
                findCount += maxDic[companionTeamType];

            if (findCount > 0)
            {
                switch (companionTeamType)
                {
                    case NoticeCategory.Common:
                        PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.SpawnSpellTurns(CompanionActor.ActorType.Enemy, companionTeamType, findCount);
                        break;

                    case NoticeCategory.Boss_Element:
                    case NoticeCategory.Boss_AncientGod:
                        PELRINEXMonoSingleton<BattleSpellTurnManager>.Instance.SpawnSpellTurns(CompanionActor.ActorType.Boss, companionTeamType, findCount);
                        break;

                    default:
                        string state = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", companionTeamType.GetType().Name, companionTeamType);
                        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, state, 1);
                        break;
                }
            }
        }

        tempDic.Clear();
        maxDic.Clear();
    }

    //==============================================================================
    // 주문 획득 저장공간 세팅
    //==============================================================================
    private void                        SetupSpellGet()
    {
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        // The size comes from the scriptable's ElementFxCount, not from the rosters, so it is the
        // same for every stage.
        PELRINEXMonoSingleton<BattleSpellGetManager>.Instance.CreateSpellGetList(battleScriptable.ElementFxCount);
    }

    //==============================================================================
    // 스킬 정보 세팅
    //==============================================================================
    private void                        SetupSkillInfo()
    {
        // A single skill info entry is created, whatever the team sizes.
        PELRINEXMonoSingleton<BattleSkillInfoManager>.Instance.SpawnSkillInfos(1);
    }

    //==============================================================================
    // 스킬 이름 세팅
    //==============================================================================
    private void                        SetupSkillNames()
    {
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        // The skill name manager is sized by the scriptable's SkillSlotCount.
        PELRINEXMonoSingleton<BattleSkillNameManager>.Instance.Init(battleScriptable.SkillSlotCount);
    }

    //==============================================================================
    // 각성 패시브 이름 세팅
    //==============================================================================
    private void                        SetupPassiveNames()
    {
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        // Passive names are sized by the scriptable's InitialRoundCount.
        PELRINEXMonoSingleton<BattleAwakenPassiveNameManager>.Instance.CreatePassiveNames(battleScriptable.InitialRoundCount);
    }

    //==============================================================================
    // 패시브 발동 세팅
    //==============================================================================
    private void                        SetupPassiveActives()
    {
        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        // Passive actives are sized by the scriptable's InitialTurnCount.
        PELRINEXMonoSingleton<BattlePassiveActiveManager>.Instance.CreatePassiveActive(battleScriptable.InitialTurnCount);
    }

    //==============================================================================
    // 대화 저장공간 세팅
    //==============================================================================
    private void                        SetupTalks()
    {
        // Talk storage uses the largest ally team plus the largest enemy team. Example: ally teams
        // of 5 and enemy teams of 3 and 4 give 9 talks.
        BattleTeamManager.TeamCompanion teamData = null;

        int maxCountAlly = 0;
        int maxCountEnemy = 0;

        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);
            maxCountAlly = Mathf.Max(maxCountAlly, teamData.pActorList.Count);
        }

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);
            maxCountEnemy = Mathf.Max(maxCountEnemy, teamData.pActorList.Count);
        }

        int maxCount = maxCountAlly + maxCountEnemy;
        PELRINEXMonoSingleton<BattleTalkManager>.Instance.SpawnTalks(maxCount);
    }

    //==============================================================================
    // 전투 순서 리스트 세팅
    //==============================================================================
    private void                        SetupRoundOrderList()
    {
        // The round order list takes no size from this class.
        PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.CreateRoundOrderList();
    }

    //==============================================================================
    // 세팅
    //==============================================================================
    private void                        SetupUltimateSkills()
    {
        // Collects every distinct tag from the companion table rows of all actors on both sides.
        // The map works as a set: each tag is stored once with the value 1, however many actors
        // carry it.
        Dictionary<string, int> useSkillDic = new Dictionary<string, int>();

        BattleTeamManager.TeamCompanion teamData = null;
        CompanionData2 companionData = null;
        var teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetAllyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionData = Singleton<CompanionTable>.Instance.GetData(teamData.pActorList[y].baseData.index);
                for (int z = 0; z < companionData.Tags.Count; z++)
                {
                    // The ContainsKey check keeps Add from throwing on a tag already collected
                    // from another actor or from the other side.
                    if (useSkillDic.ContainsKey(companionData.Tags[z]) == false)
                    {
                        useSkillDic.Add(companionData.Tags[z], 1);
                    }
                }
            }
        }

        teamDataDic = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetEnemyTeams();
        for (int x = 0; x < teamDataDic.GetCount(); ++x)
        {
            teamData = teamDataDic.GetTeam(x);
            for (int y = 0; y < teamData.pActorList.Count; ++y)
            {
                companionData = Singleton<CompanionTable>.Instance.GetData(teamData.pActorList[y].baseData.index);
                for (int z = 0; z < companionData.Tags.Count; z++)
                {
                    if (useSkillDic.ContainsKey(companionData.Tags[z]) == false)
                    {
                        useSkillDic.Add(companionData.Tags[z], 1);
                    }
                }
            }
        }

        // DestroyCompanionUltimateSkill runs before the adds, and SpawnSkillEffect runs after all
        // of them, so effects are spawned for the full set of tags.
        PELRINEXMonoSingleton<BattleUltimateSkillManager>.Instance.DestroyCompanionUltimateSkill();
        foreach (var iter in useSkillDic)
        {
            PELRINEXMonoSingleton<BattleUltimateSkillManager>.Instance.AddSkill(iter.Key, iter.Value);
        }
        PELRINEXMonoSingleton<BattleUltimateSkillManager>.Instance.SpawnSkillEffect();
    }

    private void                        SetupCooldown()
    {
    }

    private void                        SetupAwakenTrait()
    {
    }

    private void                        SetupMonsterRecovery()
    {
    }

    //==============================================================================
    // 페이즈 액터 세팅
    //==============================================================================
    private void                        SetupPhaseActors()
    {
        // BattlePhaseManager sets up its phase actors only after every pool above exists.
        PELRINEXMonoSingleton<BattlePhaseManager>.Instance.SetupPhaseActors();
    }

    //==============================================================================
    // 페이즈 배경음 설정
    //==============================================================================
    private void                        PlayPhaseBgm(int pPhaseIndex)
    {
        // Looks up the music id for a phase in the mode's stage row. The lists are indexed with
        // pPhaseIndex - 1, so phase 1 reads element 0 and phase 3 reads element 2. Arena reads one
        // Extra value for every phase. A mode with no case reports an enum-setting error and
        // returns.
        int findValue = 0;
        switch (currentModeCommonType)
        {
            case ContentCategory.Story:
                StoryStageData storyData = Singleton<StageRepository>.Instance.GetData(stageIndex);
                findValue = storyData.Rewards[pPhaseIndex-1].Current;
                break;

            case ContentCategory.Element:
                ElementStageData elementData = Singleton<ElementTable2>.Instance.GetData(stageIndex);
                findValue = elementData.Upgrades[pPhaseIndex-1].Current;
                break;

            case ContentCategory.AncientGod:
                AncientGodStageData ancientGodData = Singleton<AncientGodStageTable>.Instance.GetData(stageIndex);
                findValue = ancientGodData.Skills[pPhaseIndex-1].Current;
                break;

            case ContentCategory.Challenge:
                ChallengeStageData challengeData = Singleton<ChallengeStageTable>.Instance.GetData(stageIndex);
                findValue = challengeData.Skills[pPhaseIndex-1].Current;               
                break;

            case ContentCategory.Arena:
                ArenaStageData arenaData = Singleton<ArenaStageTable>.Instance.Get(stageIndex);
                findValue = arenaData.Extra.Current;
                break;

            case ContentCategory.SubStory:
                SaveRecord subStoryData = Singleton<SubStoryTable>.Instance.GetData(stageIndex);
                findValue = subStoryData.Groups[pPhaseIndex-1].Current;
                break;

            default:
                string state = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", currentModeCommonType.GetType().Name, currentModeCommonType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, state, 1);
                return;
        }

        // An id of 0 means this phase has no track, and no play call is made, so whatever is
        // already playing is left unchanged.
        if (findValue != 0)
            PELRINEXMonoSingleton<SoundManager>.Instance.PlayBackgroundMusicById(findValue);
    }


}
