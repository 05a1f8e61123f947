/*
 * Drives the battle's phase cycle and the companion skill targeting flow, and lays out both
 * parties in one shared slot numbering. RunCurrentPhase steps a wrapping phase cursor and queues
 * each phase's coroutine on BattlePlayManager instead of running it inline. BuildPartyLists fills
 * the actor lists so the first team takes slots 0..n-1 and the second team follows at n and up.
 * The Set*Index helpers, GetCurrentCompanion and GetOpponentCompanion all use that same offset.
 * The two skill buttons switch the skill state and refresh highlights through ApplySkillToTargets,
 * and a second press on the active state confirms the input.
 */
using System.Collections.Generic;
using PHASE = BattlePhaseManager.PhaseStep;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 전투 단계 진행 관리
/// </summary>
public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    /// <summary>
    /// 현재 단계 실행
    /// </summary>
    public void RunCurrentPhase()
    {
        // Each known phase only enqueues a coroutine here, so the phase's work runs later, in
        // BattlePlayManager's queue order, not inside this call.
        switch (phases[phaseIndex2])
        {
            case PHASE.ActionStaminaUpdate:
                BattlePlayManager.Instance.EnqueueCoroutine(RunActorTurnRoutine());
                break;
            case PHASE.TurnStart:
                BattlePlayManager.Instance.EnqueueCoroutine(RunRoundRoutine());
                break;
            case PHASE.TurnUpdate:
                BattlePlayManager.Instance.EnqueueCoroutine(RunCompanionTurn());
                break;
            case PHASE.TurnEnd:
                BattlePlayManager.Instance.EnqueueCoroutine(PrepareCompanionRound());
                break;
            // An unhandled phase reports an error and returns early, so the cursor below is not
            // advanced and the next call hits the same phase again.
            default:
                string sErrorMsg = string.Format("{0}의 {1} 설정이 되어 있지않습니다", phases[phaseIndex2].GetType(), phases[phaseIndex2]);
                ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, sErrorMsg, 1);
                return;
        }

        // Advances the cursor with wrap-around, e.g. with 4 phases an index of 3 becomes 4 % 4 = 0
        // and the cycle restarts at the first phase.
        phaseIndex2 = ++phaseIndex2 % phases.Count;
    }

    /// <summary>
    /// 진행할 턴이 있으면 순서 갱신 대기
    /// </summary>
    public bool TryPlayTurnUpdate()
    {
        // The ally group is checked first, and both branches queue the same wait routine, so at
        // most one routine is queued per call; false means neither side has an active turn.
        if (allyGroup.HasActiveTurn())
        {
            BattlePlayManager.Instance.EnqueueCoroutine(WaitRoundOrderUp());
            return true;
        }
        if (enemyGroup.HasActiveTurn())
        {
            BattlePlayManager.Instance.EnqueueCoroutine(WaitRoundOrderUp());
            return true;
        }

        return false;
    }

    public bool HasSecondTeamPending()
    {
        // Returns false when the enemy group has no active turn; otherwise true only when
        // initCountB is not a valid index for the second team.
        if (!enemyGroup.HasActiveTurn())
        {
            return false;
        }

        BattleTeamManager.BattleTeam team = BattleTeamManager.Instance.GetSecondTeam();
        return !team.IsValidIndex(initCountB);
    }

    public bool HasFirstTeamPending()
    {
        // Same rule as HasSecondTeamPending, mirrored: the ally group's turn state is paired with
        // the first team and firstSpawnCursor.
        if (!allyGroup.HasActiveTurn())
        {
            return false;
        }

        BattleTeamManager.BattleTeam team = BattleTeamManager.Instance.GetFirstTeam();
        return !team.IsValidIndex(firstSpawnCursor);
    }

    public BattleSpawnListManager.CompanionGroup GetFirstSpawnGroup()
    {
        // "First" maps to the ally spawn group, and GetSecondSpawnGroup maps to the enemy group.
        return BattleSpawnListManager.Instance.GetAllyGroup();
    }

    public BattleSpawnListManager.CompanionGroup GetSecondSpawnGroup()
    {
        return BattleSpawnListManager.Instance.GetEnemyGroup();
    }

    /// <summary>
    /// 현재 케릭터 인덱스를 설정해준다
    /// </summary>
    public void SetFocusCasterIndex(int partyIndex)
    {
        // Slots use one combined numbering in which the second party is offset by ActorList.Count.
        // If ActorList holds 3 actors and partyIndex is 1, the result is 1 when IsSecondSideFirst
        // is true and 4 otherwise.
        if (IsSecondSideFirst)
        {
            focusCasterPartyIndex = partyIndex;
        }
        else
        {
            focusCasterPartyIndex = ActorList.Count + partyIndex;
        }
    }

    /// <summary>
    /// 선택된 슬롯을 설정해준다
    /// </summary>
    /// <param name="partyIndex"></param>
    public void SetAllyTargetIndex(int partyIndex)
    {
        // With IsSecondSideFirst true, an ally index stays raw. SetEnemyTargetIndex applies the
        // ActorList.Count offset instead, so the two methods always place the two sides in
        // opposite halves.
        if (IsSecondSideFirst)
        {
            SelectedSlotIndex = partyIndex;
        }
        else
        {
            SelectedSlotIndex = ActorList.Count + partyIndex;
        }
    }
    
    /// <summary>
    /// 상대 쪽 선택된 슬롯을 설정해준다
    /// </summary>
    /// <param name="partyIndex"></param>
    public void SetEnemyTargetIndex(int partyIndex)
    {
        // Mirror of SetAllyTargetIndex: e.g. with 3 actors in ActorList and IsSecondSideFirst
        // true, enemy partyIndex 0 becomes slot 3.
        if (IsSecondSideFirst)
        {
            SelectedSlotIndex = ActorList.Count + partyIndex;
        }
        else
        {
            SelectedSlotIndex = partyIndex;
        }
    }
    
    /// <summary>
    /// 없을 시 -1로 고정 한다. 
    /// </summary>
    public void ClearTargetIndex()
    {
        // -1 is the "no selection" value that the None and AllTargeting modes in
        // ApplySkillToTargets set before highlighting.
        SelectedSlotIndex = -1;
    }

    /// <summary>
    /// 현재 순서 인덱스를 설정해준다
    /// </summary>
    public void SetAllySlotIndex(int partyIndex)
    {
        // When IsSecondSideFirst is true this writes both AllySlotIndex and AllyOrderIndex. The
        // other branch writes only EnemyOrderIndex, with the ActorList.Count offset.
        if (IsSecondSideFirst)
        {
            AllySlotIndex = partyIndex;
            AllyOrderIndex = partyIndex;
        }
        else
        {
            EnemyOrderIndex = ActorList.Count + partyIndex;
        }
    }

    /// <summary>
    /// 상대 순서 인덱스를 설정해준다
    /// </summary>
    public void SetEnemySlotIndex(int partyIndex)
    {
        // When IsSecondSideFirst is true this sets EnemyOrderIndex with the offset, e.g. 3 + 0 = 3
        // for a 3-actor ActorList; otherwise it writes AllyOrderIndex unshifted.
        if (IsSecondSideFirst)
        {
            EnemyOrderIndex = ActorList.Count + partyIndex;
        }
        else
        {
            AllyOrderIndex = partyIndex;
        }
    }
    
    /// <summary>
    /// 현재 순서의 살아있는 케릭터
    /// </summary>
    public CompanionActor GetCurrentCompanion()
    {
        CompanionActor find = null;
            
        // Picks the slot from AllyOrderIndex or EnemyOrderIndex according to IsSecondSideFirst. A
        // dead actor yields null, so callers must check for null before acting.
        if (IsSecondSideFirst)
        {
            find = companionActors[AllyOrderIndex];
        }
        else
        {
            find = companionActors[EnemyOrderIndex];
        }

        return find.isAlive ? find : null;
    }
    
    /// <summary>
    /// 상대 순서의 살아있는 케릭터
    /// </summary>
    public CompanionActor GetOpponentCompanion()
    {
        CompanionActor find = null;
            
        // Uses the inverse of the condition in GetCurrentCompanion, so it reads the other order
        // index; a dead actor likewise yields null.
        if (!IsSecondSideFirst)
        {
            find = companionActors[AllyOrderIndex];
        }
        else
        {
            find = companionActors[EnemyOrderIndex];
        }

        return find.isAlive ? find : null;
    }

    /// <summary>
    /// 자동 진행
    /// </summary>
    public void SetAutoPlay(bool isAuto)
    {
        // Only stores the flag; nothing here starts or stops any routine.
        useAutoPlay = isAuto;
    }

    /// <summary>
    /// 턴 넘기기 설정
    /// </summary>
    public void SetTurnSkip(bool used)
    {
        useTurnSkip = used;

        // Turning skip on drops any pending input state back to None, so an in-progress selection
        // is abandoned.
        if (useTurnSkip && BattleInputManager.Instance.currentInputState != BattleInputManager.InputState.None)
        {
            BattleInputManager.Instance.SetInputState(BattleInputManager.InputState.None);
        }

        // Only enabling disables the skip button; calling with false stores the flag but leaves
        // the button as it is.
        if (used)
        {
            BattlePlayDlg dialog = UiHelper.FindDlg<BattlePlayDlg>();
            dialog.SetTurnSkipButtonEnabled(false);
        }
    }

    public void ResolveCompanionSkill()
    {
        // No-op when there is no current companion.
        if (companionActor == null)
        {
            return;
        }

        // The first press switches an ultimate (or any non-normal) state back to normal, hides the
        // ultimate-ready effect if shown, syncs the two awaken buttons and re-highlights targets
        // for the normal skill.
        if (companionActor.currentSkillCostState != CompanionActor.SkillCostState.NormalSkill)
        {
            companionActor.SetSkillCostState(CompanionActor.SkillCostState.NormalSkill);

            UltimateSkillAbleFxComponent companionUltimateEffect = BattleUltimateSkillManager.Instance.GetSkillFx();

            if (companionUltimateEffect.isActive)
            {
                companionUltimateEffect.Hide();
            }

            BattlePlayDlg button = UiHelper.FindDlg<BattlePlayDlg>();
            button.SetAwakenPassiveState(companionActor.currentSkillCostState == CompanionActor.SkillCostState.NormalSkill);
            button.SetAwakenActiveState(companionActor.currentSkillCostState == CompanionActor.SkillCostState.UltimateSkill);
            ApplySkillToTargets();
        }
        else
        {
            BattleInputManager.Instance.SetInputState(BattleInputManager.InputState.Complete);

            ClearTargetIndex();
            for (int i = 0; i < companionActors.Count; i++)
            {
                companionActors[i].DeactivateTargetView();
            }
        }
    }

    public void StartCompanionUltimate()
    {
        if (companionActor == null)
        {
            return;
        }
        
        // The ultimate can only be armed when GetUltimateSkillCost returns exactly 0; any other
        // value leaves state and UI untouched.
        if (companionActor.GetUltimateSkillCost() != 0) return;

        if (companionActor.currentSkillCostState != CompanionActor.SkillCostState.UltimateSkill)
        {
            companionActor.SetSkillCostState(CompanionActor.SkillCostState.UltimateSkill);

            UltimateSkillAbleFxComponent companionUltimateEffect = BattleUltimateSkillManager.Instance.GetSkillFx();

            BattlePlayDlg button = UiHelper.FindDlg<BattlePlayDlg>();

            // The ready effect is shown and animated only when isUseUltimateSkill is set. The
            // start animation plays once, then the idle loop is queued after it; otherwise the
            // effect is hidden.
            if (companionActor.isUseUltimateSkill)
            {
                companionUltimateEffect.Show();
                companionUltimateEffect.SetPosition(companionActor.GetAnchorPosition(AnchorPoint.Effect));
                companionUltimateEffect.PlayAnimation("UltimateAble_Start", false, 0f);
                companionUltimateEffect.QueueAnimation("UltimateAble_Idle", true);
            }
            else
            {
                companionUltimateEffect.Hide();
            }

            button.SetAwakenPassiveState(companionActor.currentSkillCostState == CompanionActor.SkillCostState.NormalSkill);
            button.SetAwakenActiveState(companionActor.currentSkillCostState == CompanionActor.SkillCostState.UltimateSkill);
            ApplySkillToTargets();
        }
        else
        {
            BattleInputManager.Instance.SetInputState(BattleInputManager.InputState.Complete);

            ClearTargetIndex();
            for (int i = 0; i < companionActors.Count; i++)
            {
                companionActors[i].DeactivateTargetView();
            }
        }
    }

    public BattleAIManager.CasterGroup GetActiveCasterGroup()
    {
        // With IsSecondSideFirst true the active group is FirstParty and the waiting group is
        // SecondParty; the two methods always return opposite groups.
        return IsSecondSideFirst ? BattleAIManager.CasterGroup.FirstParty : BattleAIManager.CasterGroup.SecondParty;
    }

    public BattleAIManager.CasterGroup GetWaitingCasterGroup()
    {
        return IsSecondSideFirst ? BattleAIManager.CasterGroup.SecondParty : BattleAIManager.CasterGroup.FirstParty;
    }

    /// <summary>
    /// 스킬 대상 조준
    /// </summary>
    public void ApplySkillToTargets()
    {
        // Running target-view coroutines on every actor of both groups are stopped first, so old
        // highlights do not overlap the new ones.
        for (int i = 0; i < enemyGroup.GetCount(); ++i)
        {
            enemyGroup.GetActor(i).StopTargetViewCoroutines();
        }
        for (int i = 0; i < allyGroup.GetCount(); ++i)
        {
            allyGroup.GetActor(i).StopTargetViewCoroutines();
        }
        
        int skillIndex = -1;

        // Only the normal and ultimate states map to a skill index; any other state returns here
        // after the coroutines were stopped, leaving no highlights.
        switch (companionActor.currentSkillCostState)
        {
            case CompanionActor.SkillCostState.NormalSkill:
                skillIndex = companionActor.normalSkillIndex;
                break;
            case CompanionActor.SkillCostState.UltimateSkill:
                skillIndex = companionActor.ultimateSkillIndex;
                break;
            default:
                return;
        }

        SkillData reference = Singleton<SkillTable3>.Instance.GetSkill(skillIndex);
        switch (reference.targetingMode)
        {
            // None and AllTargeting run the same steps: clear the selection, mark the opposing
            // side with its element advantage against the caster, mark the caster's own side as
            // common, and show views on both.
            case TargetingMode.None:
                ClearTargetIndex();

                ElementAttack.Element2 temp1;
                
                // 아군
                if (currentIsAllyTurn)
                {
                    for (int i = 0; i < enemyGroup.GetCount(); ++i)
                    {
                        temp1 = GetElementAdvantage(reference.targetingMode, companionActor, enemyGroup.GetActor(i));
                        enemyGroup.GetActor(i).SetTargetJudgeType(temp1);
                        enemyGroup.GetActor(i).ActivateTargetView();
                    }
                    for (int i = 0; i < allyGroup.GetCount(); ++i)
                    {
                        allyGroup.GetActor(i).SetTargetJudgeType(ElementAttack.Element2.Element_Common);
                        allyGroup.GetActor(i).ActivateTargetView();
                    }
                }
                else
                {
                    for (int i = 0; i < enemyGroup.GetCount(); ++i)
                    {
                        enemyGroup.GetActor(i).SetTargetJudgeType(ElementAttack.Element2.Element_Common);
                        enemyGroup.GetActor(i).ActivateTargetView();
                    }
                    for (int i = 0; i < allyGroup.GetCount(); ++i)
                    {
                        temp1 = GetElementAdvantage(reference.targetingMode, companionActor, allyGroup.GetActor(i));
                        allyGroup.GetActor(i).SetTargetJudgeType(temp1);
                        allyGroup.GetActor(i).ActivateTargetView();
                    }
                }

                break;
            case TargetingMode.AllTargeting:
                PELRINEXMonoSingleton<BattlePhaseManager>.Instance.ClearTargetIndex();

                ElementAttack.Element2 temp2;
                if (currentIsAllyTurn)
                {
                    for (int i = 0; i < enemyGroup.GetCount(); ++i)
                    {
                        temp2 = GetElementAdvantage(reference.targetingMode, companionActor, enemyGroup.GetActor(i));
                        enemyGroup.GetActor(i).SetTargetJudgeType(temp2);
                        enemyGroup.GetActor(i).ActivateTargetView();
                    }
                    for (int i = 0; i < allyGroup.GetCount(); ++i)
                    {
                        allyGroup.GetActor(i).SetTargetJudgeType(ElementAttack.Element2.Element_Common);
                        allyGroup.GetActor(i).ActivateTargetView();
                    }
                }
                else
                {
                    for (int i = 0; i < enemyGroup.GetCount(); ++i)
                    {
                        enemyGroup.GetActor(i).SetTargetJudgeType(ElementAttack.Element2.Element_Common);
                        enemyGroup.GetActor(i).ActivateTargetView();
                    }
                    for (int i = 0; i < allyGroup.GetCount(); ++i)
                    {
                        temp2 = GetElementAdvantage(reference.targetingMode, companionActor, allyGroup.GetActor(i));
                        allyGroup.GetActor(i).SetTargetJudgeType(temp2);
                        allyGroup.GetActor(i).ActivateTargetView();
                    }
                }

                break;
            // Self-targeting highlights only the caster and selects its own slot, using the ally
            // or enemy mapping so the combined slot number matches the caster's side.
            case TargetingMode.CasterTargeting:
                if (currentIsAllyTurn)
                {
                    companionActor.SetTargetJudgeType(ElementAttack.Element2.Element_Common);
                    companionActor.ActivateTargetView();
                    SetAllyTargetIndex(companionActor.spawnListIndex);
                }
                else
                {
                    companionActor.SetTargetJudgeType(ElementAttack.Element2.Element_Common);
                    companionActor.ActivateTargetView();
                    SetEnemyTargetIndex(companionActor.spawnListIndex);
                }
                break;
            // Only the opposing group is highlighted, with element advantage. The selection is not
            // cleared here, so a slot chosen earlier remains set.
            case TargetingMode.EnemyTargeting:
                ElementAttack.Element2 temp3;
                if (currentIsAllyTurn)
                {
                    for (int i = 0; i < enemyGroup.GetCount(); ++i)
                    {
                        temp3 = GetElementAdvantage(reference.targetingMode, companionActor, enemyGroup.GetActor(i));
                        enemyGroup.GetActor(i).SetTargetJudgeType(temp3);
                        enemyGroup.GetActor(i).ActivateTargetView();
                    }
                }
                else
                {
                    for (int i = 0; i < allyGroup.GetCount(); ++i)
                    {
                        temp3 = GetElementAdvantage(reference.targetingMode, companionActor, allyGroup.GetActor(i));
                        allyGroup.GetActor(i).SetTargetJudgeType(temp3);
                        allyGroup.GetActor(i).ActivateTargetView();
                    }
                }
                break;
            // Only the caster's own group is highlighted, all as common; a targeting mode not
            // listed in this switch leaves every view off.
            case TargetingMode.AllyTargeting:
                if (currentIsAllyTurn)
                {
                    for (int i = 0; i < allyGroup.GetCount(); ++i)
                    {
                        allyGroup.GetActor(i).SetTargetJudgeType(ElementAttack.Element2.Element_Common);
                        allyGroup.GetActor(i).ActivateTargetView();
                    }
                }
                else
                {
                    for (int i = 0; i < enemyGroup.GetCount(); ++i)
                    {
                        enemyGroup.GetActor(i).SetTargetJudgeType(ElementAttack.Element2.Element_Common);
                        enemyGroup.GetActor(i).ActivateTargetView();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 양쪽 파티 목록 구성
    /// </summary>
    public void BuildPartyLists()
    {
        // Only row 0 of each team is used to fill the battle lists.
        BattleTeamManager.BattleTeam firstTeam = BattleTeamManager.Instance.GetFirstTeam();
        BattleTeamManager.BattleTeam secondTeam = BattleTeamManager.Instance.GetSecondTeam();
        BattleTeamManager.TeamCompanion firstCompanion = firstTeam.GetRow(0);
        BattleTeamManager.TeamCompanion secondCompanion = secondTeam.GetRow(0);

        // Forced to true, so ActiveSpawnList always becomes allyGroup and inactiveGroup becomes
        // enemyGroup in this method.
        IsSecondSideFirst = true;

        AllActors.Clear();
        ActorList.Clear();
        SecondParty.Clear();

        ActiveSpawnList = IsSecondSideFirst ? allyGroup : enemyGroup;
        inactiveGroup = !IsSecondSideFirst ? allyGroup : enemyGroup;

        ActorData temp = null;
        companionActors.Clear();
        // First-party members get matching party and total slot indices, e.g. 0, 1, 2 for three
        // members.
        for (int i = 0; i < firstCompanion.Members.Count; ++i)
        {
            temp = firstCompanion.Members[i];
            AllActors.Add(temp);
            ActorList.Add(temp);
            temp.partySlotIndex = i;
            temp.totalSlotIndex = i;
            temp.casterGroup = BattleAIManager.CasterGroup.FirstParty;
        }

        // Second-party slots continue after the first party: with 3 first-party members,
        // second-party member 0 gets totalSlotIndex 3, which matches the ActorList.Count offset
        // used by the Set*Index methods.
        for (int i = 0; i < secondCompanion.Members.Count; ++i)
        {
            temp = secondCompanion.Members[i];
            AllActors.Add(temp);
            SecondParty.Add(temp);
            temp.partySlotIndex = i;
            temp.totalSlotIndex = firstCompanion.Members.Count + i;
            temp.casterGroup = BattleAIManager.CasterGroup.SecondParty;
        }

        // Order indices are set only while they still hold -1, so values from an earlier build are
        // kept. With IsSecondSideFirst true, AllyOrderIndex becomes 0 and EnemyOrderIndex becomes
        // ActorList.Count, e.g. 3.
        if (AllyOrderIndex == -1)
        {
            if (IsSecondSideFirst)
            {
                SetAllySlotIndex(0);
            }
            else
            {
                SetEnemySlotIndex(0);
            }
        }
        if (EnemyOrderIndex == -1)
        {
            if (!IsSecondSideFirst)
            {
                SetAllySlotIndex(0);
            }
            else
            {
                SetEnemySlotIndex(0);
            }
        }
        // The placeholder actor is created once and reused on later builds.
        if (PlaceholderActor == null)
        {
            PlaceholderActor = new ActorData();
        }

        // Skills are registered after the lists and slot indices are filled, and isInitialized is
        // set only as the final step.
        RegisterPartySkills();
        BuildBattleCondSkills();
        IsFirstSide = true;
        isInitialized = true;
    }

    /// <summary>
    /// 전투 시작 시 양쪽 파티의 행동 계획
    /// </summary>
    public void InitializeBattle2()
    {
        // Resets the turn counters before planning.
        totalTurnCount = 0;
        firstTurnCount = 0;
        secondTurnCount = 0;

        // Unity's integer Random.Range excludes its upper bound, so RandomRoll lies in
        // 0..PercentMax-1 and RandomSeed in 0..9999.
        RandomRoll = Random.Range(0, PercentMax);
        RandomSeed = Random.Range(0, 10000);

        currentSkillInput = BattleEventType.StageStartParty;
        ActiveSide = BattleAIManager.CasterGroup.FirstParty;
        ActiveSkills = BattleActiveSkillListManager.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.StageFirstParty);

        // Skill entries and records are cleared only once, before the first party's planning, and
        // not between the two planning calls.
        BattleSkillManager.Instance.SkillEntries.Clear();
        BattleSkillManager.Instance.SkillRecords.Clear();
        BattleAIManager.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);
        
        List<BattleSkillManager.EffectParams> candidateFHList = BattleSkillManager.Instance.SkillEntries;

        currentSkillInput = BattleEventType.StageStartParty;
        // The same stage-start event is planned again for the second party, with ActiveSide and
        // ActiveSkills switched to it.
        ActiveSide = BattleAIManager.CasterGroup.SecondParty;
        ActiveSkills = BattleActiveSkillListManager.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.StageSecondParty);
        BattleAIManager.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);
        
        List<BattleSkillManager.EffectParams> candidateSHList = BattleSkillManager.Instance.SkillEntries;
    }
}
