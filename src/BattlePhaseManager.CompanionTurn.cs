/*
 * Runs one companion's turn in the battle phase as a chain of coroutines, and sets up the skill
 * lists used by each phase. PrepareCompanionRound updates the acting companion's data before the
 * turn. RunCompanionTurn then either waits for tap input or hands the choice to the AI, and
 * finally resets stamina and re-sorts the round order. Each selection path fills a phase-specific
 * active skill list from slots on the companion's original data and stores it in ActiveSkills,
 * currentSkillInput and ActiveSide. It then clears BattleSkillManager's shared entry and record
 * lists, asks BattleAIManager to plan, and passes whatever was recorded to DispatchSkillLogs,
 * which queues a route coroutine on BattlePlayManager. RegisterPartySkills and
 * BuildBattleCondSkills collect party and battle-condition skills from ActorList, SecondParty and
 * PlaceholderActor.
 */
using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    private IEnumerator RunCompanionTurn()
    {
        // A companion that is not alive skips the whole turn, including the stamina reset and the
        // round-order re-sort at the end.
        if (companionActor.isAlive)
        {
            companionActor.PlayAllyAppearSound();
            companionActor.ShowTargetTurnEffect();
            
            // An ultimate cost state left over from an earlier turn is set back to the
            // normal-skill state before anything is shown or chosen.
            if (companionActor.currentSkillCostState == CompanionActor.SkillCostState.UltimateSkill)
            {
                companionActor.SetSkillCostState(CompanionActor.SkillCostState.NormalSkill);
            }
            
            companionActor.ShowSelf();
            
            // The manual path runs only on an ally turn with both auto-play and turn skip off.
            // Every other case waits for the turn-start motion and lets the AI choose.
            if (currentIsAllyTurn && !useAutoPlay && !useTurnSkip)
            {
                BattlePlayDlg battlePlayDlg = UiHelper.FindDialog<BattlePlayDlg>();
                battlePlayDlg.SetSkillIcons(companionActor.GetCurrentDataCopy());
                battlePlayDlg.SetUltimateCoolDown(companionActor.GetUltimateSkillCost());
                battlePlayDlg.UpdateAwakenPassiveSlots(companionActor.GetCurrentDataCopy().experience);
                battlePlayDlg.SetAwakenExpValue(companionActor.GetCurrentDataCopy().experience);
                ApplySkillToTargets();
                
                yield return WaitForPlayerInput();
                
                // The ultimate cooldown is shown again after the choice, so the dialog reflects
                // the cost as it stands once the skill has been picked.
                battlePlayDlg.SetUltimateCoolDown(companionActor.GetUltimateSkillCost());
            }
            else
            {
                // Polls once per frame until the turn-start motion flag clears, so AI planning
                // starts only after that motion.
                while (companionActor.isTurnStartActionMotion)
                {
                    yield return null;
                }
                yield return ChooseAiSkill();
            }
            
            // Called on both paths. WaitForPlayerInput may already have called it if the motion
            // was still running when input finished.
            companionActor.EndTurnStart();
            
            // On a turn skip, stamina is filled, the actor is hidden without effect and the skip
            // flag is cleared so the next turn is not skipped too. The round-order sort is then
            // awaited until isUpdate drops. The normal branch resets stamina and sorts without
            // waiting.
            if (useTurnSkip)
            {
                companionActor.SetStaminaMax();
                companionActor.HideSelfNoEffect();
                SetTurnSkip(false);
                BattleRoundOrderListManager.Instance.SortCompanions(companionActors);
                
                while (BattleRoundOrderListManager.Instance.isUpdate)
                {
                    yield return null;
                }
            }
            else
            {
                companionActor.ResetStamina();
                BattleRoundOrderListManager.Instance.SortCompanions(companionActors);
            }
        }
    }

    private IEnumerator PrepareCompanionRound()
    {
        // Clears the shared lists first, so only entries produced by the updates below are
        // dispatched at the end of this preparation.
        BattleSkillManager.Instance.SkillEntries.Clear();
        BattleSkillManager.Instance.SkillRecords.Clear();
        
        companionActor.GetOriginalData().BeginTurn();
        
        // These locals refer to the manager's own list objects, taken after clearing, so
        // DispatchSkillLogs sees anything the following steps add to them.
        List<BattleSkillManager.EffectParams> battleLogList = BattleSkillManager.Instance.SkillEntries;
        List<BattleSkillManager.EffectSummary> fireFxLogList = BattleSkillManager.Instance.SkillRecords;
        
        // Original and current data get the same three updates, with the cooldown tied to the
        // battle's total turn count.
        companionActor.GetOriginalData().UpdateCoolDown(GetTotalTurnCount());
        companionActor.GetOriginalData().UpdateBuffs();
        companionActor.GetOriginalData().ApplyPassives();
        
        companionActor.GetCurrentData().UpdateCoolDown(GetTotalTurnCount());
        companionActor.GetCurrentData().UpdateBuffs();
        companionActor.GetCurrentData().ApplyPassives();
        
        companionActor.ShowHpBar();
        companionActor.UpdateSpellDurations();
        
        // Status is refreshed on every companion, not only the one whose turn is being prepared.
        for (int i = 0; i < companionActors.Count; i++)
        {
            companionActors[i].GetOriginalData().RefreshStatus();
            companionActors[i].GetCurrentData().RefreshStatus();
        }
        
        // If no effect entries were recorded, DispatchSkillLogs returns without queuing anything.
        DispatchSkillLogs(ref battleLogList, ref fireFxLogList);
        
        yield return null;
    }

    private IEnumerator WaitForPlayerInput()
    {
        BattlePlayDlg battlePlayDlg = UiHelper.FindDialog<BattlePlayDlg>();
        battlePlayDlg.SetUltimateSkillEnabled(true);
        battlePlayDlg.SetTurnSkipButtonEnabled(true);
        battlePlayDlg.ShowSkillSpines(companionActor.currentSkillCostState == CompanionActor.SkillCostState.NormalSkill);
        battlePlayDlg.ShowAwakenExpGauge();
        
        // Switches input to Tap. The loop below ends when input reaches Complete, or when
        // auto-play or turn skip is switched on during the wait.
        BattleInputManager.Instance.SetInputState(BattleInputManager.InputState.Tap);
        
        while (!useAutoPlay && !useTurnSkip && 
               BattleInputManager.Instance.currentInputState != BattleInputManager.InputState.Complete)
        {
            yield return null;
        }
        
        battlePlayDlg.SetUltimateSkillEnabled(false);
        battlePlayDlg.SetTurnSkipButtonEnabled(false);
        
        // Ends the turn-start motion here if it is still running once input is finished.
        if (companionActor.isTurnStartActionMotion)
        {
            companionActor.EndTurnStart();
        }
        
        // When auto-play or turn skip interrupted the wait, target-view coroutines are stopped on
        // all companions and the ultimate-ready effect is hidden.
        if (useAutoPlay || useTurnSkip)
        {
            for (int i = 0; i < companionActors.Count; i++)
            {
                companionActors[i].StopTargetViewCoroutines();
            }
            
            UltimateSkillAbleFxComponent ultimateFxComponent = BattleUltimateSkillManager.Instance.GetSkillFx();
            if (ultimateFxComponent.isActive)
            {
                ultimateFxComponent.Hide();
            }
        }
        
        // Auto-play takes precedence: input is reset and the AI chooses. Otherwise a skill is
        // chosen only if input reached Complete, so a turn skip without auto-play leaves this
        // method with no skill planned.
        if (useAutoPlay)
        {
            BattleInputManager.Instance.SetInputState(BattleInputManager.InputState.None);
            yield return ChooseAiSkill();
        }
        else if (BattleInputManager.Instance.currentInputState == BattleInputManager.InputState.Complete)
        {
            // The actor's isUseUltimateSkill flag decides which selection path runs.
            if (companionActor.isUseUltimateSkill)
            {
                yield return SelectUltimateSkill();
            }
            else
            {
                yield return SelectNormalSkill();
            }
        }
        
        // Skill spines and the awaken gauge are hidden on every exit path.
        battlePlayDlg.HideSkillSpines();
        battlePlayDlg.HideAwakenExpGauge();
    }

    private IEnumerator SelectNormalSkill()
    {
        // Input is reset to None before the skill list is built and planned.
        BattleInputManager.Instance.SetInputState(BattleInputManager.InputState.None);
        
        {
            // The first-party or second-party normal-skill list is chosen by IsFirstSide, and it
            // is cleared before being refilled.
            BattleActiveSkillListManager.SkillListPhase activeSkillType = IsFirstSide ? 
                BattleActiveSkillListManager.SkillListPhase.PhaseNormalSkillFirstParty : BattleActiveSkillListManager.SkillListPhase.PhaseNormalSkillSecondParty;
            
            BattleActiveSkillListManager.Instance.ClearList(activeSkillType);
            List<CombatSlot> skillDataItemList = 
                companionActor.GetOriginalData().GetSkillSlots(BattleEventType.CasterNormalSkillInput);
            
            // An empty slot list is reported with a message naming the event type. The method
            // still continues and plans with whatever ends up in the list.
            if (skillDataItemList.Count == 0)
            {
                string text = string.Format("SkillDataItem에 {0}가 없습니다", BattleEventType.CasterNormalSkillInput);
                ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, text, 1);
            }
            
            // Only slots whose table entry has skillType NormalSkill are added. Other slots
            // registered under the normal-input event are dropped here.
            for (int i = 0; i < skillDataItemList.Count; i++)
            {
                SkillData skillDataItem = 
                    Singleton<SkillTable3>.Instance.GetData(skillDataItemList[i].skillId);
                
                if (skillDataItem.skillType == SkillFilter.NormalSkill)
                {
                    BattleActiveSkillListManager.Instance.AddSkill(activeSkillType, skillDataItemList[i]);
                }
            }
            
            currentSkillInput = BattleEventType.CasterNormalSkillInput;
            ActiveSide = 
                IsFirstSide ? BattleAIManager.CasterGroup.FirstParty : BattleAIManager.CasterGroup.SecondParty;
            ActiveSkills = BattleActiveSkillListManager.Instance.GetSkills(activeSkillType);
        }
        
        // The shared lists are cleared right before planning, so the dispatch below sends only
        // this plan's entries.
        BattleSkillManager.Instance.SkillEntries.Clear();
        BattleSkillManager.Instance.SkillRecords.Clear();
        // Passes -1 as the last argument, where the AI path passes the companion's totalSlotIndex.
        BattleAIManager.Instance.PlanBattleActions(
            ActiveSkills, 
            currentSkillInput, 
            BattleId, 
            -1
        );
        
        {
            List<BattleSkillManager.EffectParams> battleLogList = BattleSkillManager.Instance.SkillEntries;
            List<BattleSkillManager.EffectSummary> fireFxLogList = BattleSkillManager.Instance.SkillRecords;
            DispatchSkillLogs(ref battleLogList, ref fireFxLogList);
        }
        
        yield return null;
    }

    private IEnumerator SelectUltimateSkill()
    {
        BattleInputManager.Instance.SetInputState(BattleInputManager.InputState.None);
        
        // The ultimate-ready effect is hidden before the ultimate list is built, if it is still
        // active.
        UltimateSkillAbleFxComponent ultimateFxComponent = BattleUltimateSkillManager.Instance.GetSkillFx();
        if (ultimateFxComponent.isActive)
        {
            ultimateFxComponent.Hide();
        }
        
        {
            BattleActiveSkillListManager.SkillListPhase activeSkillType = IsFirstSide ? 
                BattleActiveSkillListManager.SkillListPhase.PhaseUltimateSkillFirstParty : BattleActiveSkillListManager.SkillListPhase.PhaseUltimateSkillSecondParty;
            
            BattleActiveSkillListManager.Instance.ClearList(activeSkillType);
            List<CombatSlot> skillDataItemList = 
                companionActor.GetOriginalData().GetSkillSlots(BattleEventType.CasterUltimateSkillInput);
            
            if (skillDataItemList.Count == 0)
            {
                string text = string.Format("SkillDataItem에 {0}가 없습니다", BattleEventType.CasterUltimateSkillInput);
                ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, text, 1);
            }
            
            for (int i = 0; i < skillDataItemList.Count; i++)
            {
                SkillData skillDataItem = 
                    Singleton<SkillTable3>.Instance.GetData(skillDataItemList[i].skillId);
                
                // Only slots whose table entry has skillType UltimateSkill are added to the
                // ultimate list.
                if (skillDataItem.skillType == SkillFilter.UltimateSkill)
                {
                    BattleActiveSkillListManager.Instance.AddSkill(activeSkillType, skillDataItemList[i]);
                }
            }
            
            currentSkillInput = BattleEventType.CasterUltimateSkillInput;
            ActiveSide = 
                IsFirstSide ? BattleAIManager.CasterGroup.FirstParty : BattleAIManager.CasterGroup.SecondParty;
            ActiveSkills = BattleActiveSkillListManager.Instance.GetSkills(activeSkillType);
        }
        
        BattleSkillManager.Instance.SkillEntries.Clear();
        BattleSkillManager.Instance.SkillRecords.Clear();
        BattleAIManager.Instance.PlanBattleActions(
            ActiveSkills, 
            currentSkillInput, 
            BattleId, 
            -1
        );
        
        {
            List<BattleSkillManager.EffectParams> battleLogList = BattleSkillManager.Instance.SkillEntries;
            List<BattleSkillManager.EffectSummary> fireFxLogList = BattleSkillManager.Instance.SkillRecords;
            DispatchSkillLogs(ref battleLogList, ref fireFxLogList);
        }
        
        // ChosenSkillIds is cleared only on this ultimate path, after the plan has been
        // dispatched.
        ChosenSkillIds.Clear();
        yield return null;
    }

    private IEnumerator ChooseAiSkill()
    {
        // The AI path uses the turn-skill phase list, the same list RegisterPartySkills fills with
        // turn-start party skills, and clears it first.
        BattleActiveSkillListManager.SkillListPhase activeSkillType = IsFirstSide ? 
                BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillFirstParty : BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillSecondParty;
        
        BattleActiveSkillListManager.Instance.ClearList(activeSkillType);
        List<CombatSlot> skillDataItemList = null;
        ActiveSide = 
            IsFirstSide ? BattleAIManager.CasterGroup.FirstParty : BattleAIManager.CasterGroup.SecondParty;
        
        // Every normal-input slot is added with no skillType filter, unlike SelectNormalSkill.
        skillDataItemList = 
            companionActor.GetOriginalData().GetSkillSlots(BattleEventType.CasterNormalSkillInput);
        
        for (int i = 0; i < skillDataItemList.Count; i++)
        {
            BattleActiveSkillListManager.Instance.AddSkill(activeSkillType, skillDataItemList[i]);
        }
        
        // Ultimate slots join the candidates only when the ultimate cost is exactly 0. For
        // example, with a cost of 2 only the normal slots are planned; at 0, both sets are.
        if (companionActor.GetUltimateSkillCost() == 0)
        {
            skillDataItemList = 
                companionActor.GetOriginalData().GetSkillSlots(BattleEventType.CasterUltimateSkillInput);
            
            for (int i = 0; i < skillDataItemList.Count; i++)
            {
                BattleActiveSkillListManager.Instance.AddSkill(activeSkillType, skillDataItemList[i]);
            }
        }
        
        // The AI plans under the AIProcess event rather than under either caster-input event.
        currentSkillInput = BattleEventType.AIProcess;
        ActiveSide = 
                IsFirstSide ? BattleAIManager.CasterGroup.FirstParty : BattleAIManager.CasterGroup.SecondParty;
        ActiveSkills = BattleActiveSkillListManager.Instance.GetSkills(activeSkillType);
        
        BattleSkillManager.Instance.SkillEntries.Clear();
        BattleSkillManager.Instance.SkillRecords.Clear();
        // The companion's totalSlotIndex is passed here, where the manual paths pass -1.
        BattleAIManager.Instance.PlanBattleActions(
            ActiveSkills, 
            currentSkillInput, 
            BattleId, 
            companionActor.GetOriginalData().totalSlotIndex
        );
        
        {
            List<BattleSkillManager.EffectParams> battleLogList = BattleSkillManager.Instance.SkillEntries;
            List<BattleSkillManager.EffectSummary> fireFxLogList = BattleSkillManager.Instance.SkillRecords;
            DispatchSkillLogs(ref battleLogList, ref fireFxLogList);
        }
        
        yield return null;
    }

    private void RegisterPartySkills()
    {
        // Clears the whole phase dictionary before rebuilding it from both parties.
        BattleActiveSkillListManager.Instance.ClearDictionary();
        
        // For each ActorList member, its stage-start, phase-start and turn-start party slots go
        // into the matching first-party lists.
        for (int companionIdx = 0; companionIdx < ActorList.Count; companionIdx++)
        {
            List<CombatSlot> skillDataItemList = 
                ActorList[companionIdx].GetSkillSlots(BattleEventType.StageStartParty);
            
            BattleActiveSkillListManager.Instance.AddSkills(
                BattleActiveSkillListManager.SkillListPhase.StageFirstParty, 
                skillDataItemList);
            
            skillDataItemList = 
                ActorList[companionIdx].GetSkillSlots(BattleEventType.PhaseStartParty);
            
            BattleActiveSkillListManager.Instance.AddSkills(
                BattleActiveSkillListManager.SkillListPhase.PhaseStartFirstParty, 
                skillDataItemList);
            
            skillDataItemList = 
                ActorList[companionIdx].GetSkillSlots(BattleEventType.TurnStartParty);
            
            BattleActiveSkillListManager.Instance.AddSkills(
                BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillFirstParty, 
                skillDataItemList);
        }
        
        // Repeats the same three registrations for SecondParty into the second-party lists.
        for (int companionIdx = 0; companionIdx < SecondParty.Count; companionIdx++)
        {
            List<CombatSlot> skillDataItemList = 
                SecondParty[companionIdx].GetSkillSlots(BattleEventType.StageStartParty);
            
            BattleActiveSkillListManager.Instance.AddSkills(
                BattleActiveSkillListManager.SkillListPhase.StageSecondParty, 
                skillDataItemList);
            
            skillDataItemList = 
                SecondParty[companionIdx].GetSkillSlots(BattleEventType.PhaseStartParty);
            
            BattleActiveSkillListManager.Instance.AddSkills(
                BattleActiveSkillListManager.SkillListPhase.PhaseStartSecondParty, 
                skillDataItemList);
            
            skillDataItemList = 
                SecondParty[companionIdx].GetSkillSlots(BattleEventType.TurnStartParty);
            
            BattleActiveSkillListManager.Instance.AddSkills(
                BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillSecondParty, 
                skillDataItemList);
        }
    }

    private void BuildBattleCondSkills()
    {
        // Clears the list first, so rebuilding does not append a second copy of each request.
        BattleCondSkills.Clear();
        BattleSkillManager.SkillRequest battleCondData = null;
        int condDataIndex;
        
        // Requests are added in a fixed order: PlaceholderActor's slots under the Manager group,
        // then ActorList under FirstParty, then SecondParty under SecondParty.
        List<CombatSlot> skillDataList = PlaceholderActor.GetSkillSlots(BattleEventType.BattleCond);
        
        for (int j = 0; j < skillDataList.Count; j++)
        {
            condDataIndex = skillDataList[j].skillId;
            // Each slot's priority is stored as CasterSlot and its skillId as SkillId.
            battleCondData = new BattleSkillManager.SkillRequest()
            {
                CasterSlot = skillDataList[j].priority,
                SkillId = condDataIndex,
                CasterGroup = BattleAIManager.CasterGroup.Manager
            };
            
            BattleCondSkills.Add(battleCondData);
        }
        
        // Each ActorList member's BattleCond slots become requests under the FirstParty caster
        // group.
        for (int partyIdx = 0; partyIdx < ActorList.Count; partyIdx++)
        {
            List<CombatSlot> condSkillDataList = 
                ActorList[partyIdx].GetSkillSlots(BattleEventType.BattleCond);
            
            for (int j = 0; j < condSkillDataList.Count; j++)
            {
                condDataIndex = condSkillDataList[j].skillId;
                battleCondData = new BattleSkillManager.SkillRequest()
                {
                    CasterSlot = condSkillDataList[j].priority,
                    SkillId = condDataIndex,
                    CasterGroup = BattleAIManager.CasterGroup.FirstParty
                };
                
                BattleCondSkills.Add(battleCondData);
            }
        }
        
        // Each SecondParty member's BattleCond slots become requests under the SecondParty caster
        // group.
        for (int partyIdx = 0; partyIdx < SecondParty.Count; partyIdx++)
        {
            List<CombatSlot> condSkillDataList = 
                SecondParty[partyIdx].GetSkillSlots(BattleEventType.BattleCond);
            
            for (int j = 0; j < condSkillDataList.Count; j++)
            {
                condDataIndex = condSkillDataList[j].skillId;
                battleCondData = new BattleSkillManager.SkillRequest()
                {
                    CasterSlot = condSkillDataList[j].priority,
                    SkillId = condDataIndex,
                    CasterGroup = BattleAIManager.CasterGroup.SecondParty
                };
                
                BattleCondSkills.Add(battleCondData);
            }
        }
    }

    private void DispatchSkillLogs(ref List<BattleSkillManager.EffectParams> battleLogList, 
        ref List<BattleSkillManager.EffectSummary> fireFxLogList)
    {
        // Only the effect list is checked. Summaries recorded without any effects are not
        // dispatched.
        if (battleLogList.Count == 0)
        {
            return;
        }
        
        BattleRouteManager.RouteData newRouteInfo = new BattleRouteManager.RouteData();
        // AddRange copies the entries into the route, so clearing the manager's lists for the next
        // plan leaves the queued route intact.
        newRouteInfo.Effects.AddRange(battleLogList);
        newRouteInfo.Buffs.AddRange(fireFxLogList);
        // Routes run in the order they are queued on BattlePlayManager, not during this call.
        BattlePlayManager.Instance.EnqueueCoroutine(CreateRouteRoutine(newRouteInfo));
    }

    private void ResetOrderIndex()
    {
        // AllySlotIndex takes AllyOrderIndex or EnemyOrderIndex depending on IsFirstSide, and
        // SelectedSlotIndex is set to -1.
        AllySlotIndex = 
            IsFirstSide ? AllyOrderIndex : EnemyOrderIndex;
        SelectedSlotIndex = -1;
    }
}
