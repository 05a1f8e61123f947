/*
 * Runs one battle as a repeating cycle of turn steps and keeps both parties' rosters on the shared
 * BattlePhaseManager. BeginPhase initializes the battle on first use and plans phase-start skills
 * for each side. RunCurrentStep then runs one entry of phases per call, in a loop.
 * UpdateActionStamina builds up stamina until a slot is ready and stores that slot in
 * activeSkillSlots. StartTurn, UpdateTurn, EndTurn and ProcessCasterAction all read
 * activeSkillSlots, so the stamina step has to run before them each cycle.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    /// <summary>
    /// Sets up a new phase by running phase-start skill planning for the first party and then for
    /// the second, each with its own skill list and no single caster (-1).
    /// </summary>
    public void BeginPhase()
    {
        // Restarts the step cycle so that the next RunCurrentStep call runs phases[0].
        phaseIndex2 = 0;
        // The roster is built only once, and isInitialized is set at the end of InitializeBattle,
        // so later phases reuse the same actors.
        if (!isInitialized)
        {
            InitializeBattle();
        }
        currentSkillInput = BattleEventType.PhaseStartParty;
        ActiveSide = BattleAIManager.CasterGroup.FirstParty;
        ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseStartFirstParty);
        // The skill queue and records are cleared only here, before the first party's planning, so
        // the second party's planning below starts from whatever the first call left in them.
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);
        var overrideAddedQueue = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        LogPhaseState(overrideAddedQueue);
        // Runs after the first party's planning, so only ActorList members get the current-phase
        // condition at this point.
        for (int i = 0; i < ActorList.Count; i++)
        {
            ActorList[i].SetMainCondition(EffectTiming.Spell_Inter_CurPhase);
        }
        currentSkillInput = BattleEventType.PhaseStartParty;
        ActiveSide = BattleAIManager.CasterGroup.SecondParty;
        ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseStartSecondParty);
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);
        var overrideAddedQueue1 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        LogPhaseState(overrideAddedQueue1);
        // The second party gets the same condition only after its own planning.
        for (int i = 0; i < SecondParty.Count; i++)
        {
            SecondParty[i].SetMainCondition(EffectTiming.Spell_Inter_CurPhase);
        }
    }
    public void OnPhaseEnded()
    {
    }

    /// <summary>
    /// Builds both rosters from row 0 of each team handle and gives every actor an ActiveSkillSlot
    /// wrapper. It also moves the spawn cursors that the defeat checks read.
    /// </summary>
    public void InitializeBattle()
    {
        var firstPartySpawnBattleHandle = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetFirstTeam();
        var secondPartySpawnBattleHandle = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetSecondTeam();
        // Both flags are fixed at true, so both blocks below run. Together they clear
        // firstPartyActor, secondPartyActor, AllyOrderIndex and EnemyOrderIndex whatever
        // IsSecondSideFirst holds.
        bool firstPartyIsFirst = true;
        bool secPartyIsFirst = true;
        // These cursors count initializations and are checked by IsFirstPartyDefeated and
        // IsSecondPartyDefeated through IsValidIndex.
        ++firstSpawnCursor;
        ++initCountB;

        IsSecondSideFirst = true;

        if (firstPartyIsFirst)
        {
            if (IsSecondSideFirst)
            {
                firstPartyActor = null;
            }
            else
            {
                secondPartyActor = null;
            }

            if (IsSecondSideFirst)
            {
                AllyOrderIndex = -1;
            }
            else
            {
                EnemyOrderIndex = -1;
            }
        }
        if (secPartyIsFirst)
        {
            if (!IsSecondSideFirst)
            {
                firstPartyActor = null;
            }
            else
            {
                secondPartyActor = null;
            }

            if (!IsSecondSideFirst)
            {
                AllyOrderIndex = -1;
            }
            else
            {
                EnemyOrderIndex = -1;
            }
        }

        // The lists are cleared before spawning, so building again does not duplicate actors.
        AllActors.Clear();
        ActorList.Clear();
        SecondParty.Clear();
        // IsSecondSideFirst was set to true above, so firstSpawner is the first team and
        // secondSpawner is the second team.
        var firstSpawner = (IsSecondSideFirst) ? firstPartySpawnBattleHandle : secondPartySpawnBattleHandle;
        var secondSpawner = (!IsSecondSideFirst) ? firstPartySpawnBattleHandle : secondPartySpawnBattleHandle;
        ActorData spawnedActorData = null;
        allActiveSkillSlots.Clear();
        // Only row 0 of the spawner is read. Its actors become Ally slots and go into both
        // AllActors and ActorList.
        for (int i = 0; i < firstSpawner.GetRow(0).actors.Count; i++)
        {
            var spawnData = new ActiveSkillSlot();
            spawnData.spawnListIndex = i;
            spawnData.Initialize(firstSpawner.GetRow(0).actors[i], ActiveSkillSlot.ActorType.Ally);
            allActiveSkillSlots.Add(spawnData);

            spawnedActorData = spawnData.GetOriginalData();
            AllActors.Add(spawnedActorData);
            ActorList.Add(spawnedActorData);

            spawnedActorData.partySlotIndex = i;
            spawnedActorData.totalSlotIndex = i;
            spawnedActorData.casterGroup = BattleAIManager.CasterGroup.FirstParty;
            // The slot's current data copies the caster group from its original data, so both
            // copies report the same side.
            spawnData.GetCurrentData().casterGroup = spawnedActorData.casterGroup;
        }
        // Second-team actors become Enemy slots and go into AllActors and SecondParty.
        for (int i = 0; i < secondSpawner.GetRow(0).actors.Count; i++)
        {
            var spawnData = new ActiveSkillSlot();
            spawnData.spawnListIndex = i;
            spawnData.Initialize(secondSpawner.GetRow(0).actors[i], ActiveSkillSlot.ActorType.Enemy);
            allActiveSkillSlots.Add(spawnData);

            spawnedActorData = spawnData.GetOriginalData();
            AllActors.Add(spawnedActorData);
            SecondParty.Add(spawnedActorData);

            spawnedActorData.partySlotIndex = i;
            // Total indices continue after the first party, so the value tells the sides apart.
            // With 3 allies and 2 enemies, the enemies get 3 and 4, and a check of totalSlotIndex
            // < ActorList.Count then means first party.
            spawnedActorData.totalSlotIndex = i + ActorList.Count;
            spawnedActorData.casterGroup = BattleAIManager.CasterGroup.SecondParty;
            spawnData.GetCurrentData().casterGroup = spawnedActorData.casterGroup;
        }
        // Both order indices were reset to -1 above, so with IsSecondSideFirst true this calls
        // SetAllySlotIndex(0) and the next block calls SetEnemySlotIndex(0).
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
        // PlaceholderActor holds the manager-level skills that StartTurn reads. It is created only
        // once and kept if it already exists.
        if (PlaceholderActor == null)
        {
            PlaceholderActor = new ActorData();
        }
        // Skill registration runs after both rosters are complete, and the battle is marked
        // initialized only after that.
        RegisterPartySkills();
        BuildBattleCondSkills();
        IsFirstSide = true;
        isInitialized = true;
    }

    /// <summary>
    /// Returns true when either party has no living member. An empty ActorList also counts as
    /// defeated.
    /// </summary>
    public bool IsAnyPartyDefeated()
    {
        var result = true;
        for (int i = 0; i < ActorList.Count; i++)
        {
            if (ActorList[i].isAlive)
            {
                result = false;
                break;
            }
        }
        // The second party is checked only when the first party still has someone alive. A dead
        // first party has already decided the result.
        if (!result)
        {
            result = true;
            for (int i = 0; i < SecondParty.Count; i++)
            {
                if (SecondParty[i].isAlive)
                {
                    result = false;
                    break;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Returns true only when no SecondParty member is alive and the second team handle rejects
    /// initCountB as an index.
    /// </summary>
    public bool IsSecondPartyDefeated()
    {
        for (int i = 0; i < SecondParty.Count; i++)
        {
            if (SecondParty[i].isAlive)
            {
                return false;
            }
        }
        // InitializeBattle increments initCountB each time it runs. After the first build it is 1,
        // so index 1 of the team handle is tested here.
        var spawnHandle = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetSecondTeam();

        return !spawnHandle.IsValidIndex(initCountB);
    }
    /// <summary>
    /// Follows the same rule as IsSecondPartyDefeated, using ActorList, the first team handle and
    /// firstSpawnCursor.
    /// </summary>
    public bool IsFirstPartyDefeated()
    {
        for (int i = 0; i < ActorList.Count; i++)
        {
            if (ActorList[i].isAlive)
            {
                return false;
            }
        }
        var spawnHandle = PELRINEXMonoSingleton<BattleTeamManager>.Instance.GetFirstTeam();

        return !spawnHandle.IsValidIndex(firstSpawnCursor);
    }
    /// <summary>
    /// Note : Debug용
    /// </summary>
    /// <param name="overrideAddedQueue"></param>
    public void LogPhaseState(List<BattleSkillManager.EffectParams> overrideAddedQueue)
    {
        // Writes one debug line with each member's current HP, first party then second, for
        // example "first,HP(0) : 120,HP(1) : 80 second,HP(0) : 95". The queue argument is not
        // read.
        string message = string.Empty;
        message += string.Format("first");
        for (int i = 0; i < ActorList.Count; i++)
        {
            message += string.Format(",HP({0}) : {1}", i, ActorList[i].statData.curHP);
        }
        message += string.Format(" second");
        for (int i = 0; i < SecondParty.Count; i++)
        {
            message += string.Format(",HP({0}) : {1}", i, SecondParty[i].statData.curHP);
        }
        Debug.Log(message);
    }
    /// <summary>
    /// Runs the step at phaseIndex2 and then moves the index forward, wrapping to 0 after the last
    /// step.
    /// </summary>
    public void RunCurrentStep()
    {
        switch (phases[phaseIndex2])
        {
            case PhaseStep.ActionStaminaUpdate:
                UpdateActionStamina();
                break;
            case PhaseStep.TurnStart:
                StartTurn();
                break;
            case PhaseStep.TurnUpdate:
                UpdateTurn();
                break;
            case PhaseStep.TurnEnd:
                EndTurn();
                break;
            default:
                // An unknown step is reported to ErrorProcessManager as an enum setting error with
                // level 1.
                var errorMessage = string.Format("{0}의 {1} 설정이 되어 있지않습니다", phases[phaseIndex2].GetType(), phases[phaseIndex2]);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.SetError(ErrorProcessManager.ErrorCategory.EnumSetting, errorMessage, 1);
                // Returns before the index moves, so the next call meets the same step again.
                return;
        }

        // With 4 steps, index 3 becomes (3 + 1) % 4 = 0.
        phaseIndex2 = (phaseIndex2 + 1) % phases.Count;
    }
    /// <summary>
    /// Picks the next caster: the first slot in the sorted order that has full action stamina.
    /// </summary>
    void UpdateActionStamina()
    {
        // Sorts all slots first so that GetFirstReadyBattleActor reads a current order.
        PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.SortBattleActors(allActiveSkillSlots);
        activeSkillSlots = PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.GetFirstReadyBattleActor();
        // If the front slot is already full, no stamina is added this turn.
        if (activeSkillSlots != null && activeSkillSlots.isMaxActionStamina)
        {
        }
        else
        {
            // Each pass adds stamina only to living slots and then checks the front slot again.
            // The loop stops only when the front slot reports max stamina.
            while (true)
            {
                for (int i = 0; i < allActiveSkillSlots.Count; i++)
                {
                    if (!allActiveSkillSlots[i].isAlive)
                        continue;

                    allActiveSkillSlots[i].AccumulateActionStamina();
                }
                activeSkillSlots = PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.GetFirstReadyBattleActor();
                if (activeSkillSlots != null && activeSkillSlots.isMaxActionStamina)
                {
                    break;
                }
                else
                    continue;
            }
        }

        // Slots below ActorList.Count belong to the first party. Because IsSecondSideFirst is
        // true, that party uses the ally slot index and the second party uses the enemy slot
        // index.
        if (activeSkillSlots.GetOriginalData().totalSlotIndex < ActorList.Count)
        {
            if (IsSecondSideFirst)
                SetAllySlotIndex(activeSkillSlots.spawnListIndex);
            else
                SetEnemySlotIndex(activeSkillSlots.spawnListIndex);
        }
        else if (IsSecondSideFirst)
            SetEnemySlotIndex(activeSkillSlots.spawnListIndex);
        else
            SetAllySlotIndex(activeSkillSlots.spawnListIndex);
    }

    /// <summary>
    /// Counts the turn, decides the acting side from the chosen slot, and plans three rounds of
    /// skills: manager skills, party skills and the caster's own awaken passives.
    /// </summary>
    void StartTurn()
    {
        totalTurnCount++;
        // Uses the same total-index test as UpdateActionStamina, so IsFirstSide matches the side
        // whose slot index was just set.
        IsFirstSide = (activeSkillSlots.GetOriginalData().totalSlotIndex < ActorList.Count);
        if (IsFirstSide)
        {
            firstTurnCount++;
        }
        else
        {
            secondTurnCount++;
        }

        ActiveSide = (IsFirstSide) ? BattleAIManager.CasterGroup.FirstParty : BattleAIManager.CasterGroup.SecondParty;

        // Gives ultimate and awaken counts to the acting side every N total turns. With
        // UltimateTurnInterval 3, turns 3, 6 and 9 qualify, whichever side is acting.
        if (totalTurnCount % UltimateTurnInterval == 0)
        {
            PELRINEXMonoSingleton<BattleUltimateSkillManager>.Instance.OnAiActionStarted(ActiveSide, 1);
        }
        if (totalTurnCount % AwakenTurnInterval == 0)
        {
            PELRINEXMonoSingleton<BattleAwakenManager>.Instance.SetAwakenCount(ActiveSide, 1);
        }

        PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.ClearList(BattleActiveSkillListManager.SkillListPhase.PhaseTurnManager);
        // Manager skills come from PlaceholderActor. Only those whose table type is ManagerSkill
        // enter the turn-manager list, which is cleared first.
        var ownedManagerSkill = PlaceholderActor.GetOwnedSkillByTargetType(BattleEventType.TurnStartManager);

        for (int i = 0; i < ownedManagerSkill.Count; i++)
        {
            var activeSkillData = Singleton<SkillTable3>.Instance.GetSkill(ownedManagerSkill[i].skillId);
            if (activeSkillData.SkillType == SkillFilter.ManagerSkill)
            {
                PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.AddSkill(BattleActiveSkillListManager.SkillListPhase.PhaseTurnManager, ownedManagerSkill[i]);
            }
        }

        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
        currentSkillInput = BattleEventType.TurnStartManager;
        ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseTurnManager);
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, -1);
        var overrideAddedQueue = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        LogPhaseState(overrideAddedQueue);
        // The order index is reset after manager planning and before party planning.
        ResetOrderIndex();

        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
        // The queue is cleared before the party planning but not again before the caster planning
        // below. From the party stage onward, both calls pass the caster's total index instead of
        // -1.
        currentSkillInput = BattleEventType.TurnStartParty;
        ActiveSkills = (IsFirstSide) ? PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillFirstParty) : PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillSecondParty);
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, activeSkillSlots.GetOriginalData().totalSlotIndex);
        currentSkillInput = BattleEventType.TurnStartCaster;
        // Only skills tied to TurnStartCaster and of type AwakenPassiveSkill go into the caster
        // list, which is rebuilt from empty each turn.
        PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.ClearList(BattleActiveSkillListManager.SkillListPhase.PhaseTurnCaster);
        var OwnedCasterSkill = activeSkillSlots.GetOriginalData().GetOwnedSkillByTargetType(currentSkillInput);
        for (int i = 0; i < OwnedCasterSkill.Count; i++)
        {
            var AwakenSkillData = Singleton<SkillTable3>.Instance.GetSkill(OwnedCasterSkill[i].skillId);
            if (AwakenSkillData.SkillType == SkillFilter.AwakenPassiveSkill)
            {
                PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.AddSkill(BattleActiveSkillListManager.SkillListPhase.PhaseTurnCaster, OwnedCasterSkill[i]);
            }
        }
        ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(BattleActiveSkillListManager.SkillListPhase.PhaseTurnCaster);
        // Passives are applied to both the original and current data before the caster's skills
        // are planned.
        activeSkillSlots.GetOriginalData().ApplyPassives();
        activeSkillSlots.GetCurrentData().ApplyPassives();
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, activeSkillSlots.GetOriginalData().totalSlotIndex);
        var overrideAddedQueue2 = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        LogPhaseState(overrideAddedQueue2);
    }

    /// <summary>
    /// Only a living caster acts, but its action stamina is reset either way.
    /// </summary>
    void UpdateTurn()
    {
        if (activeSkillSlots.isAlive)
        {
            ProcessCasterAction();
        }
        activeSkillSlots.ResetActionStamina();
    }

    /// <summary>
    /// Clears the queue and then runs the same four cleanup calls on the caster's original data and
    /// then on its current data. Each call is given the total turn count.
    /// </summary>
    void EndTurn()
    {
        // The queue is cleared before it is captured, so the log call gets an empty list.
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
        activeSkillSlots.GetOriginalData().ResetTurnEndAction();
        var overrideAddedQueue = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        activeSkillSlots.GetOriginalData().DecreaseTurnCountToExistingSkillCaster(GetTotalTurnCount());
        activeSkillSlots.GetOriginalData().RemoveOneTurnEndSkill();
        activeSkillSlots.GetOriginalData().RemoveOverrideTypeSkill();
        activeSkillSlots.GetOriginalData().RemoveExpiredSkills();
        activeSkillSlots.GetCurrentData().DecreaseTurnCountToExistingSkillCaster(GetTotalTurnCount());
        activeSkillSlots.GetCurrentData().RemoveOneTurnEndSkill();
        activeSkillSlots.GetCurrentData().RemoveOverrideTypeSkill();
        activeSkillSlots.GetCurrentData().RemoveExpiredSkills();
        LogPhaseState(overrideAddedQueue);
    }

    /// <summary>
    /// Builds the caster's usable skill list for its side and runs AI planning on it with the
    /// AIProcess input.
    /// </summary>
    private void ProcessCasterAction()
    {
        // The list used depends on the acting side, and it is cleared before refilling so skills
        // from earlier turns do not carry over.
        var inputType = (IsFirstSide) ? BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillFirstParty : BattleActiveSkillListManager.SkillListPhase.PhaseTurnSkillSecondParty;
        PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.ClearList(inputType);
        List<CombatSlot> tempSkills = null;
        ActiveSide = (IsFirstSide) ? BattleAIManager.CasterGroup.FirstParty : BattleAIManager.CasterGroup.SecondParty;
        tempSkills = activeSkillSlots.GetOriginalData().GetOwnedSkillByTargetType(BattleEventType.CasterNormalSkillInput);
        if (tempSkills.Count == 0)
        {
        }
        else
        {
            for (int i = 0; i < tempSkills.Count; i++)
            {
                PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.AddSkill(inputType, tempSkills[i]);
            }
        }
        // Ultimate skills are offered only when GetUltimateSkillCost returns 0. Otherwise only
        // normal skills are planned.
        if (activeSkillSlots.GetUltimateSkillCost() == 0)
        {
            tempSkills = activeSkillSlots.GetOriginalData().GetOwnedSkillByTargetType(BattleEventType.CasterUltimateSkillInput);
            if (tempSkills.Count > 0)
            {
                for (int i = 0; i < tempSkills.Count; i++)
                {
                    PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.AddSkill(inputType, tempSkills[i]);
                }
            }
        }
        currentSkillInput = BattleEventType.AIProcess;
        ActiveSide = (IsFirstSide) ? BattleAIManager.CasterGroup.FirstParty : BattleAIManager.CasterGroup.SecondParty;
        ActiveSkills = PELRINEXMonoSingleton<BattleActiveSkillListManager>.Instance.GetSkills(inputType);
        // The queue is cleared right before planning, so the log shows this action's state alone.
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries.Clear();
        PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillRecords.Clear();
        PELRINEXMonoSingleton<BattleAIManager>.Instance.PlanBattleActions(ActiveSkills, currentSkillInput, BattleId, activeSkillSlots.GetOriginalData().totalSlotIndex);
        var overrideAddedQueue = PELRINEXMonoSingleton<BattleSkillManager>.Instance.SkillEntries;
        LogPhaseState(overrideAddedQueue);
    }

    /// <summary>
    /// Maps an actor to a display slot. The side that leads keeps its displaySlotIndex, and the
    /// other side is shifted by 5. With IsSecondSideFirst true, ally slot 2 stays 2 and enemy slot
    /// 2 becomes 7.
    /// </summary>
    private int GetDisplaySlot(CompanionActor companionActor)
    {
        if (companionActor.isAlly)
        {
            if (IsSecondSideFirst)
            {
                return companionActor.displaySlotIndex;
            }
            return companionActor.displaySlotIndex + 5;
        }
        if (IsSecondSideFirst)
        {
            return companionActor.displaySlotIndex + 5;
        }
        return companionActor.displaySlotIndex;
    }

    /// <summary>
    /// Comparison for sorting in descending order. With A = 1 and B = 4 the result is 3, so B sorts
    /// before A. The raw displaySlotIndex is compared, not the GetDisplaySlot value.
    /// </summary>
    private int CompareDisplaySlots(CompanionActor companionActorA, CompanionActor companionActorB)
    {
        return companionActorB.displaySlotIndex - companionActorA.displaySlotIndex;
    }
}
