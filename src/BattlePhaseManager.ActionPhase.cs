/*
 * Plays one battle route packet out as an action phase, and reveals hidden units with a staggered
 * entrance. ProcessActionPhase first folds the packet's flat effect list and buff list into groups
 * of adjacent entries that share Level and Power. It then walks the effect groups in order: it
 * shows speech and skill-name popups once per round, starts the skill-fire coroutines and triggers
 * each target effect. Before moving on it waits on shared counters and actor motion flags, then
 * re-sorts the turn order list. AppearInactiveCompanions shuffles the inactive allies and then the
 * inactive enemies, starts CreateAppearCoroutine for each at a fixed interval, and waits until
 * runningAppearCount, which every appear routine raises and lowers, returns to zero. The using
 * aliases give nested BattlePhaseManager types the local names used below.
 */
using SkillEffectInfo = BattlePhaseManager.TargetResult;
using ActionProcessData = BattlePhaseManager.PhaseInfo;
using TargetInfo = BattlePhaseManager.LinkData;
using CorrectionInfo = BattlePhaseManager.TargetOrder;
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
    /// <summary>
    /// Runs as a coroutine whose waits are frame-polling loops, so the phase ends only after the
    /// last group's checked flags and counters clear; an empty Effects list builds no groups and
    /// the phase ends right after the grouping passes.
    /// </summary>
    private IEnumerator ProcessActionPhase(BattleRouteManager.RouteData pRoutePacket)
    {
        // Defers all work to the frame after the coroutine starts.
        yield return null;

        //1. 먼저 패킷에서 그룹별로 묶는다.
        List<BattleSkillManager.EffectParams> skillActions = pRoutePacket.Effects;
        BattleSkillManager.EffectParams currentSkillAction = null;
        List<BattleSkillManager.EffectSummary> routeEntries = pRoutePacket.Buffs;
        BattleSkillManager.EffectSummary currentRouteEntry = null;
        List<ActionProcessData> actionGroups = new List<ActionProcessData>();

        // Only adjacent entries merge: a new group starts whenever Level or Power differs from the
        // last group's. For Level/Power pairs (1,5),(1,5),(2,5),(1,5) this gives three groups, the
        // first holding two target records, because the returning (1,5) does not reach back to the
        // first group.
        for (int i = 0; i < skillActions.Count; ++i)
        {
            //data에서 그룹패킷 뽑기.
            currentSkillAction = skillActions[i];
            //그룹에 묶는다
            if (actionGroups.Count == 0 || actionGroups[actionGroups.Count - 1].round != currentSkillAction.Level || actionGroups[actionGroups.Count - 1].stamina != currentSkillAction.Power)
            {
                //새로만들어.
                ActionProcessData newGroup = new ActionProcessData();
                // The group-wide fields (sequence, caster, source, skill) and isDone come only
                // from the first entry of the group; later entries only add targets.
                actionGroups.Add(newGroup);
                newGroup.round = currentSkillAction.Level;
                newGroup.stamina = currentSkillAction.Power;
                newGroup.sequence = currentSkillAction.Value;
                newGroup.caster = currentSkillAction.CasterSlot;
                newGroup.source = currentSkillAction.MinValue;
                newGroup.skill = currentSkillAction.Duration;
                newGroup.source = currentSkillAction.MinValue;
                //스타미나 발동 시.
                if (currentSkillAction.TriggerType == BattleLogType.Activate_Eff ||
                    currentSkillAction.TriggerType == BattleLogType.DeadlyAttack)
                {
                    newGroup.kind = currentSkillAction.TriggerType;
                    // result is the actor index later used for the stamina speech; the else branch
                    // overwrites kind and result, so the last matching entry in a group decides
                    // them.
                    newGroup.result = currentSkillAction.Order;
                }
                /////////////////////////////////////////////////////////////////////////////////////////
                //행동보정이 있을 시.
                if (currentSkillAction.HasCorrection == true)
                {
                    // A group gets at most one correction record, and only from its first entry;
                    // isDone mirrors that entry's HasCorrection and later gates the speech and
                    // name popups.
                    CorrectionInfo correctionInfo = new CorrectionInfo();
                    newGroup.hits.Add(correctionInfo);
                    correctionInfo.slotIndex = currentSkillAction.CasterSlot;
                    correctionInfo.order = currentSkillAction.TargetSlot;
                    correctionInfo.isApplied = currentSkillAction.HasCorrection;
                }
                /////////////////////////////////////////////////////////////////////////////////////////
                SkillEffectInfo effectInfo = new SkillEffectInfo();
                // Each entry becomes one target record, so targetList keeps the packet order of
                // the group's entries.
                newGroup.targetList.Add(effectInfo);
                effectInfo.slot = currentSkillAction.TargetSlot;
                effectInfo.judgeType = currentSkillAction.Target;
                effectInfo.category = currentSkillAction.Category;
                effectInfo.power = currentSkillAction.EffectPower;
                effectInfo.spellKind = currentSkillAction.Timing;
                effectInfo.effType = currentSkillAction.EffType;
                effectInfo.duration = currentSkillAction.EffectDuration;
                effectInfo.damage = currentSkillAction.Bonus;
                effectInfo.healing = currentSkillAction.Heal;
                effectInfo.cost = currentSkillAction.StaminaCost;
                effectInfo.turns = currentSkillAction.TurnCount;
                effectInfo.targetIndex = currentSkillAction.Order;
                effectInfo.speechType = currentSkillAction.TriggerType;
                effectInfo.isReflected = currentSkillAction.IsForced;
                //아이템 식별자 세팅
                if (currentSkillAction.EffectData != null)
                {
                    // A new ActiveEffect is built around the entry's EffectData; entries without
                    // it leave skillData unset.
                    effectInfo.skillData = new ActiveEffect(currentSkillAction.EffectData);
                }
                /////////////////////////////////////////////////////////////////////////////////////////
                //스킬효과의 대상이 행동보정보다 앞인지 뒤인지(타겟이 명중효과에 의해 바뀔 수 있으니) 체크한다.
                effectInfo.stacks = currentSkillAction.StackCount;
                /////////////////////////////////////////////////////////////////////////////////////////
                newGroup.isDone = currentSkillAction.HasCorrection;
            }
            else
            {
                // The grouping key matched, so only the stamina-trigger fields and a new target
                // record are added; caster, skill id and corrections stay as the group's first
                // entry set them.
                ActionProcessData lastGroup = actionGroups[actionGroups.Count - 1];
                //스타미나 발동 시.
                if (currentSkillAction.TriggerType == BattleLogType.Activate_Eff ||
                    currentSkillAction.TriggerType == BattleLogType.DeadlyAttack)
                {
                    lastGroup.kind = currentSkillAction.TriggerType;
                    lastGroup.result = currentSkillAction.Order;
                }
                SkillEffectInfo effectInfo = new SkillEffectInfo();
                lastGroup.targetList.Add(effectInfo);
                effectInfo.slot = currentSkillAction.TargetSlot;
                effectInfo.judgeType = currentSkillAction.Target;
                effectInfo.category = currentSkillAction.Category;
                effectInfo.power = currentSkillAction.EffectPower;
                effectInfo.spellKind = currentSkillAction.Timing;
                effectInfo.effType = currentSkillAction.EffType;
                effectInfo.duration = currentSkillAction.EffectDuration;
                effectInfo.damage = currentSkillAction.Bonus;
                effectInfo.healing = currentSkillAction.Heal;
                effectInfo.cost = currentSkillAction.StaminaCost;
                effectInfo.turns = currentSkillAction.TurnCount;
                effectInfo.targetIndex = currentSkillAction.Order;
                effectInfo.speechType = currentSkillAction.TriggerType;
                effectInfo.isReflected = currentSkillAction.IsForced;
                //아이템 식별자 세팅
                if (currentSkillAction.EffectData != null)
                {
                    effectInfo.skillData = new ActiveEffect(currentSkillAction.EffectData);
                }
                /////////////////////////////////////////////////////////////////////////////////////////
                //스킬효과의 대상이 행동보정보다 앞인지 뒤인지(타겟이 명중효과에 의해 바뀔 수 있으니) 체크한다.
                effectInfo.stacks = currentSkillAction.StackCount;
                /////////////////////////////////////////////////////////////////////////////////////////
            }
        }

        //2. 베벌 가산 패킷을 돌면서 그룹핑한 패킷에 넣어줌.
        List<TargetInfo> targetGroups = new List<TargetInfo>();

        // Buff entries use the same adjacency rule, keyed by turn and power, which hold Level and
        // Power just as round and stamina do for effect groups, so the two kinds of group can be
        // matched later.
        for (int i = 0; i < routeEntries.Count; ++i)
        {
            //data에서 그룹패킷 뽑기
            currentRouteEntry = routeEntries[i];
            //그룹에 묶는다
            if (targetGroups.Count == 0 || targetGroups[targetGroups.Count - 1].turn != currentRouteEntry.Level || targetGroups[targetGroups.Count - 1].power != currentRouteEntry.Power)
            {
                //새로만들어.
                TargetInfo newTargetInfo = new TargetInfo();
                targetGroups.Add(newTargetInfo);
                newTargetInfo.turn = currentRouteEntry.Level;
                newTargetInfo.power = currentRouteEntry.Power;
                newTargetInfo.priority = currentRouteEntry.Value;
                newTargetInfo.position = currentRouteEntry.CasterSlot;
                // targets and allies grow together, one item per buff entry, so both lists keep
                // the same length and pair up by position.
                newTargetInfo.targets.Add(currentRouteEntry.MaxValue);
                newTargetInfo.allies.Add(currentRouteEntry.Weight);
            }
            else
            {
                TargetInfo lastTargetInfo = targetGroups[targetGroups.Count - 1];
                lastTargetInfo.targets.Add(currentRouteEntry.MaxValue);
                lastTargetInfo.allies.Add(currentRouteEntry.Weight);
            }
        }

        //3. 행동보정 연산.
        //3-1. 스킬 상세 계산.
        CompanionActor actor = null;
        // actor and targetActor are declared outside the loop, so actor keeps the caster assigned
        // in an earlier group or hit until it is reassigned.
        CompanionActor targetActor = null;
        // lastPhaseId remembers the round whose intro was already shown; starting at -1 lets the
        // first qualifying group with any other round show its intro.
        int lastPhaseId = -1;
        int groupIndex = 0;

        for (; groupIndex < actionGroups.Count; ++groupIndex)
        {
            ActionProcessData actionProcessData = actionGroups[groupIndex];
            // The skill is looked up by the group's sequence, taken from its first entry's Value.
            SkillData skill = Singleton<SkillTable3>.Instance.GetSkill(actionProcessData.sequence);

            // Intro effects run only for groups whose first entry carried a correction and whose
            // caster index fits companionActors.
            if (actionProcessData.isDone && actionProcessData.caster < companionActors.Count)
            {
                actor = companionActors[actionProcessData.caster];

                // Speech and popups play once per round: later groups with the same round skip
                // them, and CallSkill groups neither show them nor update lastPhaseId. For rounds
                // 3,3,4 only the first and third groups show an intro.
                if (lastPhaseId != actionProcessData.round && skill.SkillKind != SkillFilter.CallSkill)
                {
                    lastPhaseId = actionProcessData.round;

                    //스타미나 발동 시.
                    if (actionProcessData.kind == BattleLogType.Activate_Eff ||
                        actionProcessData.kind == BattleLogType.DeadlyAttack)
                    {
                        // Each speech is awaited, so the name popup appears only after the stamina
                        // speech and every DeadlyShot speech have finished.
                        yield return CreateSpeechCoroutine(actionProcessData.kind, companionActors[actionProcessData.result]);
                    }

                    for (int effectIndex = 0; effectIndex < actionProcessData.targetList.Count; ++effectIndex)
                    {
                        if (actionProcessData.targetList[effectIndex].speechType == BattleLogType.DeadlyShot)
                        {
                            // The speaker is indexed by the target record's targetIndex, which
                            // holds the entry's Order.
                            yield return CreateSpeechCoroutine(actionProcessData.targetList[effectIndex].speechType, companionActors[actionProcessData.targetList[effectIndex].targetIndex]);
                        }
                    }

                    //시동어.
                    switch (skill.SkillKind)
                    {
                    case SkillFilter.NormalSkill:
                    case SkillFilter.UltimateSkill:
                    case SkillFilter.UniqueSkill:
                        {
                            // Active skill kinds get a skill name label and passive kinds a
                            // passive label, both placed above the caster; any other kind shows no
                            // label.
                            SkillNameComponent skillName = PELRINEXMonoSingleton<BattleSkillNameManager>.Instance.AcquireSkillName(actionProcessData.sequence);
                            skillName.SetPosition(actor.GetAnchorPosition(AnchorPoint.Overhead));
                            break;
                        }
                    case SkillFilter.AwakenPassiveSkill:
                    case SkillFilter.PassiveSkill:
                        {
                            PassiveActiveComponent passiveName = PELRINEXMonoSingleton<BattlePassiveActiveManager>.Instance.GetInactivePassive(actionProcessData.sequence);
                            passiveName.SetPosition(actor.GetAnchorPosition(AnchorPoint.Overhead));
                            break;
                        }
                    }
                }
            }

            // Rerolled for every group: isSecondPartyTurnRunning is true with a one-in-two chance,
            // and shotAnimationNumber is 1, 2 or 3 because integer Random.Range excludes its upper
            // bound.
            isSecondPartyTurnRunning = UnityEngine.Random.Range(0, 2) % 2 == 0;
            shotAnimationNumber = UnityEngine.Random.Range(0, 3) + 1;

            //이 스킬에서 적용받는 행동보정.
            CorrectionInfo correction = null;
            // hits holds zero or one record, so at most one skill-fire coroutine starts per group
            // and groups without a correction start none.
            for (int i = 0; i < actionProcessData.hits.Count; ++i)
            {
                //그룹의 데이터 하나를 꺼냄.
                correction = actionProcessData.hits[i];
                //행동보정이 적용된 것이 아니라면 넘어감.
                if (correction.isApplied == false)
                {
                    continue;
                }

                // Find returns the first buff group with the same round and power; when none
                // matches, the target list stays empty and allyList stays null.
                if (correction.slotIndex < companionActors.Count)
                {
                    //그룹으로 구성된 패킷 중 일치하는 타겟관련 건만 뽑음.
                    TargetInfo targetInfo = targetGroups.Find(x => x.turn == actionProcessData.round && x.power == actionProcessData.stamina);

                    //타겟 정보들
                    List<CompanionActor> targetActorList = new List<CompanionActor>();
                    List<int> allyList = null;

                    if (targetInfo != null)
                    {
                        for (int i2 = 0; i2 < targetInfo.targets.Count; i2++)
                        {
                            // targets hold companionActors indices taken from each buff entry's
                            // MaxValue.
                            targetActorList.Add(companionActors[targetInfo.targets[i2]]);
                        }
                        allyList = targetInfo.allies;
                    }

                    //대상자
                    targetActor = companionActors[correction.order];
                    //시전자
                    actor = companionActors[correction.slotIndex];
                    //시전자가 살아있으면.
                    if (actor.isAlive == true)
                    {
                        // The fire coroutine is started, not awaited, so several can overlap; the
                        // waits further down hold the phase until their effects finish. A dead
                        // caster fires nothing.
                        StartCoroutine(Co_SkillFireToTargets(actionProcessData.sequence, actor, targetActor, targetActorList, allyList)); //굴러라.
                    }
                }
                else
                {
                    // A caster index outside companionActors still starts the fire routine, with
                    // every actor and list argument null.
                    StartCoroutine(Co_SkillFireToTargets(actionProcessData.sequence, null, null, null, null)); //굴러라.
                }
            }

            // Each target record is dispatched by timing: Instant effects go through TriggerEffect
            // with the group's caster and skill id, timed and dispel effects only play sound
            // through TriggerOnlySoundEffect, and any other timing is just logged.
            for (int i = 0; i < actionProcessData.targetList.Count; ++i)
            {
                switch (actionProcessData.targetList[i].spellKind)
                {
                //발동효과 완료.
                case EffectTiming.Instant:
                    {
                        //즉시 발동하는 경우.
                        TriggerEffect(skill.SkillKind, actionProcessData.targetList[i], actionProcessData.caster, actionProcessData.sequence);
                        break;
                    }
                case EffectTiming.Spell_Turn_Keep:
                case EffectTiming.Spell_Turn_Repeat_Instant:
                case EffectTiming.Spell_Turn_After_Instant:
                case EffectTiming.Spell_Turn_After_Keep:
                case EffectTiming.Spell_Eternal_Keep:
                case EffectTiming.Spell_Inter_CurPhase:
                case EffectTiming.Dispel_Duration:
                case EffectTiming.Dispel_Eternal:
                    {
                        //라운드 효과, 지속 효과정보로 기록.
                        TriggerOnlySoundEffect(actionProcessData.targetList[i], actionProcessData.caster);
                        break;
                    }
                default:
                    {
                        // The log shows the enum type name and the value of the timing that has no
                        // case.
                        Debug.Log($"미구현 {actionProcessData.targetList[i].spellKind.GetType().Name} : {actionProcessData.targetList[i].spellKind}");
                        break;
                    }
                }
            }
            // Polls each frame until runningDamageEffectCount reaches zero, so this group's damage
            // effects finish before the next step.
            while (runningDamageEffectCount > 0)
            {
                yield return null;
            }

            //울트라 스킬 직전 품숙임 해제.
            if (skill.SkillKind == SkillFilter.UltimateSkill && actor.isUltimateSkillAppearWait == true)
            {
                // Clears the ultimate appear wait on actor, the caster most recently assigned
                // above, when the group's skill is an ultimate.
                actor.ClearUltimateAppearWait();
            }

            // One frame passes, then the phase waits while isSkillSequenceRunning is set or
            // runningPresentationCount is above zero.
            yield return null;

            //액션 수치보정 연출 시
            while (isSkillSequenceRunning || runningPresentationCount > 0)
            {
                yield return null;
            }

            //HP Stamina 관련 액션 끝나기
            for (int actorCursor = 0; actorCursor < companionActors.Count; ++actorCursor)
            {
                // Actors are awaited one after another; the loop moves on only once the current
                // actor's HP motion has ended.
                while (companionActors[actorCursor].isHPActionMotion)
                {
                    yield return null;
                }
            }

            //행동불능 여부 체크 후 수치 반영
            for (int effectCursor = 0; effectCursor < actionProcessData.targetList.Count; ++effectCursor)
            {
                // Exp-up and death speeches play in target order, each awaited, only after HP
                // motions end; other speech types are skipped here.
                switch (actionProcessData.targetList[effectCursor].speechType)
                {
                case BattleLogType.AwakenExp_Up:
                case BattleLogType.DieAlly:
                case BattleLogType.DieEnemy:
                    {
                        yield return CreateSpeechCoroutine(actionProcessData.targetList[effectCursor].speechType, companionActors[actionProcessData.targetList[effectCursor].targetIndex]);
                        break;
                    }
                }
            }

            for (int i = 0; i < companionActors.Count; ++i)
            {
                // Every actor is asked to play its stamina action at once, and the next loop waits
                // for each to finish.
                companionActors[i].PlayStaminaActionIfAlive();
            }

            for (int staminaCursor = 0; staminaCursor < companionActors.Count; ++staminaCursor)
            {
                while (companionActors[staminaCursor].isActoinStaminaActionMotion)
                {
                    yield return null;
                }
            }

            //순서 최신화.
            while (PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.isUpdate == true)
            {
                yield return null;
            }

            // Sorting happens only after any running order-list update has finished, and the phase
            // waits again afterwards in case the sort started one.
            PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.SortCompanions(companionActors);

            while (PELRINEXMonoSingleton<BattleRoundOrderListManager>.Instance.isUpdate == true)
            {
                yield return null;
            }

            // One more frame passes before the next group starts.
            yield return null;
        }
    }

    /// <summary>
    /// Shows one hidden unit after a delay. runningAppearCount counts the appear routines still
    /// running. The delay is counted in frame deltaTime, so it follows timeScale.
    /// </summary>
    private IEnumerator CreateAppearCoroutine(CompanionActor pCompanionActor, float pAppearDelayTime)
    {
        // The counter rises before the first yield, so it is already counted when StartCoroutine
        // returns to the caller, and the caller's zero check cannot pass early.
        ++runningAppearCount;

        float remainingDelay = pAppearDelayTime;
        while (remainingDelay > 0f)
        {
            remainingDelay -= Time.deltaTime;
            // Each pass subtracts one frame's deltaTime and waits for endOfFrameWait; a delay of
            // zero or less skips the wait, and 0.5 seconds at 60 frames per second takes about 30
            // passes.
            yield return endOfFrameWait;
        }

        // The unit is activated before PlayAppear, and the counter drops only after
        // isAppearActionMotion clears.
        pCompanionActor.gameObject.SetActive(true);
        pCompanionActor.PlayAppear();

        while (pCompanionActor.isAppearActionMotion == true)
        {
            yield return null;
        }

        --runningAppearCount;
    }

    /// <summary>
    /// Runs as a coroutine; when GetBattleScriptable returns null, no unit is revealed.
    /// </summary>
    private IEnumerator AppearInactiveCompanions(BattleSpawnListManager.CompanionGroup pAllySpawnData, BattleSpawnListManager.CompanionGroup pEnemySpawnData)
    {
        yield return null;

        BattleScriptable battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        if (battleScriptable != null)
        {
            // One WaitForSeconds object is reused for every gap, so units start their entrance
            // CompanionAppearTime seconds apart, and each then waits CompanionAppearDelay on its
            // own.
            WaitForSeconds spawnInterval = new WaitForSeconds(battleScriptable.CompanionAppearTime);

            #region 아군.

            List<int> shuffledIndices = new List<int>();

            // Only ally indices whose objects are inactive at this point are collected.
            for (int i = 0; i < pAllySpawnData.GetCount(); ++i)
            {
                if (pAllySpawnData.GetCompanion(i).gameObject.activeSelf == false)
                {
                    shuffledIndices.Add(i);
                }
            }

            if (shuffledIndices.Count > 0)
            {
                // Shuffles in place: each pass moves one random item from the first i, the ones
                // not yet moved, to the end. For [0,1,2], picks of 1, 0, 0 give [0,2,1], then
                // [2,1,0], then [1,0,2].
                for (int i = shuffledIndices.Count; i > 0; --i)
                {
                    int maxInt = UnityEngine.Random.Range(0, i);
                    int tileInt = shuffledIndices[maxInt];
                    shuffledIndices.RemoveAt(maxInt);
                    shuffledIndices.Add(tileInt);
                }

                for (int allyCursor = 0; allyCursor < shuffledIndices.Count; ++allyCursor)
                {
                    // The active check is repeated at start time, and the interval wait follows
                    // only units actually started, so skipped units leave no gap.
                    if (pAllySpawnData.GetCompanion(shuffledIndices[allyCursor]).gameObject.activeSelf == false)
                    {
                        StartCoroutine(CreateAppearCoroutine(pAllySpawnData.GetCompanion(shuffledIndices[allyCursor]), battleScriptable.CompanionAppearDelay));
                        yield return spawnInterval;
                    }
                }
            }

            #endregion

            #region 적군.
            // The same list is reused for enemies, whose entrances are scheduled only after every
            // ally entrance has been started.
            shuffledIndices.Clear();
            for (int i = 0; i < pEnemySpawnData.GetCount(); ++i)
            {
                var t = pEnemySpawnData.GetCompanion(i);
                if (t.gameObject.activeSelf == false)
                {
                    shuffledIndices.Add(i);
                }
            }

            if (shuffledIndices.Count > 0)
            {
                // Same in-place shuffle as for the allies.
                for (int i = shuffledIndices.Count; i > 0; --i)
                {
                    int maxInt = UnityEngine.Random.Range(0, i);
                    int tileInt = shuffledIndices[maxInt];
                    shuffledIndices.RemoveAt(maxInt);
                    shuffledIndices.Add(tileInt);
                }

                for (int enemyCursor = 0; enemyCursor < shuffledIndices.Count; ++enemyCursor)
                {
                    var tt = pEnemySpawnData.GetCompanion(shuffledIndices[enemyCursor]);
                    if (tt.gameObject.activeSelf == false)
                    {
                        StartCoroutine(CreateAppearCoroutine(tt, battleScriptable.CompanionAppearDelay));
                        yield return spawnInterval;
                    }
                }
            }
            #endregion

            //등장 연출의 대기 시간.
            while (runningAppearCount != 0)
            {
                // Returns only once every appear routine, including the last one started, has
                // decremented runningAppearCount.
                yield return null;
            }
        }
    }
}
