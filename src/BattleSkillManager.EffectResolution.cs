/*
 * Resolves the effects of one skill seed against the targets chosen for each effect, then flushes
 * the logs for the action. ApplySkillEffects walks the effect list and checks each effect's
 * trigger condition. It then picks targets, rolls activation per target and builds a power value
 * from stats of a second actor set. It dispatches by timing to ApplyEffect, ApplySpellEffect or
 * CheckRuleAndRuleCalculation before ApplySkillEffect records HP changes. Manager fields such as
 * targetIds, actionIds, pendingSkillIds and actionLog are shared across iterations, so
 * LoadShotData must run for an effect before the Instant branch reads actionIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EffectCatalog;

public partial class BattleSkillManager : PELRINEX.Libs.PELRINEXMonoSingleton<BattleSkillManager>
{
    /// <summary>
    /// Runs at most effectCount effects in list order. pendingEffects is passed by ref only to
    /// ApplyEffect for Instant effects, and isChained is handed on to ApplySkillEffect.
    /// </summary>
    private void ApplySkillEffects(SkillRequest request, int effectCount, ActorData caster, SkillSeedData seedData, List<ActorData> allyList, List<ActorData> enemyList, ref List<PendingEffectEntry> pendingEffects, bool isChained)
    {
        for (int i = 0; i < effectCount; i++)
        {
            // An effectCount larger than the seed's effect list is cut short here instead of
            // indexing past the end.
            if (i >= seedData.effectDataList.Count)
            {
                break;
            }
            var effData = seedData.effectDataList[i];
            // The seed fields are read under different local names: Duration serves as the trigger
            // value, SourceType as the trigger target, Value as the trigger filter and Stacks as
            // the activation rate, which is compared against 100 below.
            global::EffectTiming timing = effData.Timing;
            EffType effType = effData.EffectType;
            TargetSelector targetTeam = effData.Target;
            TriggerCondition triggerType = effData.TargetType;
            int triggerValue = effData.Duration;
            TargetSelector triggerTarget = effData.SourceType;
            SkillTargetFilter triggerFilter = effData.Value;
            int activeRate = effData.Stacks;
            // These two calls run for every effect before the condition check, so they happen even
            // when the effect is then skipped.
            ShiftSkillCounters(caster);
            RefreshSkillList(caster);
            if (!CheckSkillCondition(triggerType, triggerValue, triggerTarget, triggerFilter, caster, actorList, enemyActors, allyActors, SelectedSkillIndex))
            {
                // A failed condition appends a false hit entry for this effect and moves on to the
                // next effect.
                caster.battleInfo.targetByCasterHit.Add(false);
                continue;
            }
            
            // Stored later as Owner in each EffectSummary record.
            currentEffectIndex = i;
            isLocked = seedData.effShotDataList[i].isPinned;
            // targetIds is reused for each effect. After the loop it still holds the targets of
            // the last effect that passed its condition.
            targetIds.Clear();
            // Target priority is a parent slot from the request (-1 means none), then the actor
            // who provoked the caster, and otherwise AI selection.
            if (request.ParentSlot != -1)
            {
                targetIds.Add(request.ParentSlot);
            }
            else if (caster.HasEffect(EffType.Provoke_Suffer, EffectDurationKind.All))
            {
                targetIds.Add(caster.GetEffect(EffType.Provoke_Suffer).casterIndex);
            }
            else
            {
                // SelectTargetSlot fills targetIds. Its return value is kept only while
                // SelectedSkillIndex is still -1, so later effects reuse the first selection.
                int abilityTarget = BattleAIManager.SelectTargetSlot(ref targetIds, targetTeam, actorList, allyList, enemyList, caster, SelectedSkillIndex, aiSlotOrder, ringIds);
                if (SelectedSkillIndex == -1)
                {
                    SelectedSkillIndex = abilityTarget;
                }
            }
            
            if(targetIds.Count <= 0)
            {
                caster.battleInfo.targetByCasterHit.Add(false);
                continue;
            }

            SetSkillList(caster, targetIds);
            // The average HP percent of all targets is computed once per effect and passed to
            // every ApplyEffect call.
            int avgHpPercent = GetAverageHpPercent(actorList, targetIds);
            for (int j = 0; j < targetIds.Count; j++)
            {
                int targetSoltIndex = targetIds[j];
                ActorData targetActor = actorList[targetSoltIndex];
                // Activation is rolled separately for each target, so with a rate of 50 and three
                // targets any subset of them may be affected.
                bool isActivated = ShuffleTables.IsHit(activeRate);
                if (!isActivated)
                {
                    continue;
                }

                // While no trigger is pending, an activated effect that is conditional or below
                // 100 percent may mark one and record the caster's slot. activeSlotIndex and
                // OffsetInfo are reset at the end of each target's pass.
                if (!HasPendingTrigger)
                {
                    if (triggerType != TriggerCondition.Always || activeRate < 100)
                    {
                        if (IsTriggerSatisfied(BattleLogType.Activate_Eff))
                        {
                            HasPendingTrigger = true;
                            activeSlotIndex = caster.totalSlotIndex;
                            OffsetInfo = BattleLogType.Activate_Eff;
                        }
                    }
                }
    
                if(request.TargetSlot == BattleSkillId)
                {
                    continue;
                }
                
                // On a dead target only an Instant Revive effect goes on. Any other effect is
                // handed to RegistCallSkill with mostly default arguments and not applied here.
                if (!actorList[targetSoltIndex].isAlive)
                {
                    if (timing != global::EffectTiming.Instant 
                        || effType != EffType.Revive)
                    {
                        RegistCallSkill(caster.totalSlotIndex, targetSoltIndex, ActionType.Normal, -1, timing, effType, CombatJudgement.None, 0, 0, 0, 0, 0, null, -1, targetSoltIndex, null);
                        continue;
                    }
                }

                AddSkillUsingLogForBattleLog(caster, targetActor, seedData.skillType);
                
                int changeHPVal = 0, changeHPDiff = 0;
                TargetSelector preEffFilterType = effData.Origin;
                StatType2 filterType = effData.Stat;
                int actorCoef = effData.Priority;
                int actorCountMax = effData.Cost;
                EffectValueKind increaseType = effData.Trigger;
                // A positive request.Damage replaces MinRange as the first effect argument.
                int effArg1 = request.Damage <= 0 ? effData.MinRange : request.Damage;
                int effArg2 = effData.MaxRange;
                int effArg3 = effData.Radius;
                int powerVal = request.SourceSlot + effData.Delay;
                int preEffActorCount = 0;
                CombatJudgement preProportionEffGroup = CombatJudgement.None;
                LoadShotData(seedData, i);
                // deadActorIds is filled with the actors picked by the effect's Origin selector,
                // and their base stat of kind Stat is summed.
                BattleAIManager.SelectTargetSlot(ref deadActorIds, preEffFilterType, actorList, allyList, enemyList, caster, SelectedSkillIndex, aiSlotOrder, ringIds);
                for (int k = 0; k < deadActorIds.Count; k++)
                {
                    preEffActorCount += BattleAIManager.GetBaseStatValue(filterType, actorList[deadActorIds[k]]); 
                }
                
                // The sum is scaled by Priority as a percent and capped by Cost when Cost is
                // positive. For example, stats 120 and 80 sum to 200, Priority 50 gives 100, and
                // Cost 60 caps it to 60. The integer division truncates.
                preEffActorCount = preEffActorCount * actorCoef / 100;
                if (actorCountMax > 0)
                {
                    preEffActorCount = preEffActorCount > actorCountMax ? actorCountMax : preEffActorCount;
                }
                
                // Turn adds the scaled value to effArg1, while PowerVal and AddUnprocessed add it
                // to powerVal. AddCoefVal adds the raw coefficient instead, and any other kind
                // changes neither value.
                switch (increaseType)
                {
                    case EffectValueKind.Turn:
                        effArg1 += preEffActorCount;
                        break;
                    case EffectValueKind.PowerVal:
                        powerVal += preEffActorCount;
                        break;
                    case EffectValueKind.AddCoefVal:
                        powerVal += actorCoef;
                        break;
                    case EffectValueKind.AddUnprocessed:
                        powerVal += preEffActorCount;
                        break;
                }
                
                bool executeEffSuccess = false;
                switch (timing)
                {
                    case global::EffectTiming.Instant:
                        // Instant power is split evenly over the shot entries loaded by
                        // LoadShotData, with a floor of 1, and ApplyEffect runs once per entry.
                        // For example, power 10 over 3 entries gives 3 each. With no entries
                        // nothing is applied, and the success flag reflects only the last call.
                        if (actionIds.Count > 0)
                        {
                            powerVal = Mathf.Max(powerVal / actionIds.Count, 1);
                        }
                        for (int n = 0; n < actionIds.Count; n++)
                        {
                            lastSkillTarget = n;
                            executeEffSuccess = ApplyEffect(caster, targetActor, timing, effType, effArg3, powerVal, increaseType == EffectValueKind.AddUnprocessed, avgHpPercent, seedData.skillType, ref pendingEffects, ref preProportionEffGroup);
                        }
                        break;
                    // Every Spell timing calls ApplySpellEffect with identical arguments. Only the
                    // timing value passed in tells them apart.
                    case global::EffectTiming.Spell_Turn_Keep:
                        executeEffSuccess = ApplySpellEffect(caster, targetActor, seedData.skillType, timing, effType, effArg1, effArg2, effArg3, powerVal, ref preProportionEffGroup);
                        break;
                    case global::EffectTiming.Spell_Turn_Repeat_Instant:
                        executeEffSuccess = ApplySpellEffect(caster, targetActor, seedData.skillType, timing, effType, effArg1, effArg2, effArg3, powerVal, ref preProportionEffGroup);
                        break;
                    case global::EffectTiming.Spell_Turn_After_Instant:
                        executeEffSuccess = ApplySpellEffect(caster, targetActor, seedData.skillType, timing, effType, effArg1, effArg2, effArg3, powerVal, ref preProportionEffGroup);
                        break;
                    case global::EffectTiming.Spell_Turn_After_Keep:
                        executeEffSuccess = ApplySpellEffect(caster, targetActor, seedData.skillType, timing, effType, effArg1, effArg2, effArg3, powerVal, ref preProportionEffGroup);
                        break;
                    case global::EffectTiming.Spell_Eternal_Keep:
                        executeEffSuccess = ApplySpellEffect(caster, targetActor, seedData.skillType, timing, effType, effArg1, effArg2, effArg3, powerVal, ref preProportionEffGroup);
                        break;
                    case global::EffectTiming.Spell_Temp_NextAllEff:
                        executeEffSuccess = ApplySpellEffect(caster, targetActor, seedData.skillType, timing, effType, effArg1, effArg2, effArg3, powerVal, ref preProportionEffGroup);
                        break;
                    case global::EffectTiming.Spell_Temp_NextAnyEff:
                        executeEffSuccess = ApplySpellEffect(caster, targetActor, seedData.skillType, timing, effType, effArg1, effArg2, effArg3, powerVal, ref preProportionEffGroup);
                        break;
                    case global::EffectTiming.Spell_Inter_CurPhase:
                        executeEffSuccess = ApplySpellEffect(caster, targetActor, seedData.skillType, timing, effType, effArg1, effArg2, effArg3, powerVal, ref preProportionEffGroup);
                        break;
                    // Dispel timings check against the target's duration or eternal spell list. A
                    // timing not listed leaves executeEffSuccess false.
                    case global::EffectTiming.Dispel_Duration:
                        executeEffSuccess = CheckRuleAndRuleCalculation(caster, targetActor, timing, effType, powerVal, targetActor.spellDurationList, ref preProportionEffGroup);
                        break;
                    case global::EffectTiming.Dispel_Eternal:
                        executeEffSuccess = CheckRuleAndRuleCalculation(caster, targetActor, timing, effType, powerVal, targetActor.spellEternalList, ref preProportionEffGroup);
                        break;
                }
                
                lastSkillTarget = 0;
                ApplySkillEffect(caster, targetActor, preProportionEffGroup, timing, effType, isChained, executeEffSuccess);
                // The amounts are read from the caster's battleInfo after ApplySkillEffect. The
                // ref fields keep the last positive amount, so a zero or negative result does not
                // overwrite them.
                changeHPVal += caster.battleInfo.targetHitHealth;
                changeHPDiff += caster.battleInfo.targetHitHealthReduction;
                caster.battleInfo.changeHPVal = changeHPVal;
                targetActor.battleInfo.changeHPDiff = changeHPDiff;
                caster.battleInfo.refChangeHPVal = changeHPVal > 0 ? changeHPVal : caster.battleInfo.refChangeHPVal;
                targetActor.battleInfo.refChangeHPDiff = changeHPDiff > 0 ? changeHPDiff : targetActor.battleInfo.refChangeHPDiff;
                // Every applied target slot is collected, duplicates included, for the log refresh
                // after the loop.
                pendingSkillIds.Add(targetSoltIndex);
                activeSlotIndex = -1;
                OffsetInfo = BattleLogType.None;
            }
            
            // Frame records are added only for the effect whose index equals fireFxTargetEffNum.
            // There is one record per target per start frame, each shifted by frameOffset, so 2
            // targets and 3 frames give 6 records.
            fireFxEffectIndex = seedData.fireFxTargetEffNum;
            if (i == fireFxEffectIndex)
            {
                activeSkillIds = seedData.fireFxStartFrameList.ToList();
                for (int eff = 0; eff < targetIds.Count; eff++)
                {
                    for (int i1 = 0; i1 < activeSkillIds.Count; i1++)
                    {
                        int startFrame = activeSkillIds[i1] + frameOffset;
                        SkillRecords.Add(new EffectSummary
                        {
                            Level = casterSlot,
                            Power = repeatCounter,
                            Rate = BattlePhaseManager.GetTotalTurnCount(),
                            Duration = phaseIndex,
                            CallType = skillCategory,
                            CasterGroup = aiState,
                            Value = actionIndex,
                            MinValue = castCount,
                            Owner = currentEffectIndex,
                            CasterSlot = caster.totalSlotIndex,
                            MaxValue = targetIds[eff],
                            Weight = startFrame
                        });
                    }
                }
            }

            // Resolving an effect of any other timing clears the caster's NextAnyEff states, so
            // those states last only until the next such effect.
            if (timing != global::EffectTiming.Spell_Temp_NextAnyEff)
            {
                caster.ClearEffect(global::EffectTiming.Spell_Temp_NextAnyEff);
            }
        }
        
        // NextAllEff is cleared from the caster only after all effects are done. Both temporary
        // kinds are cleared from the targets left in targetIds.
        caster.ClearEffect(global::EffectTiming.Spell_Temp_NextAllEff);
        for (int i = 0; i < targetIds.Count; i++)
        {
            actorList[targetIds[i]].ClearEffect(global::EffectTiming.Spell_Temp_NextAnyEff);
            actorList[targetIds[i]].ClearEffect(global::EffectTiming.Spell_Temp_NextAllEff);
        }

        caster.battleInfo.BattleInfoRefreshLog();
        // The list is de-duplicated inside the loop, and Count is re-read on each pass, so each
        // applied slot refreshes its log once.
        for (int j = 0; j < pendingSkillIds.Count; j++)
        {
            if (pendingSkillIds == null)
            {
                continue;
            }
            
            pendingSkillIds = pendingSkillIds.Distinct().ToList();
            int index = pendingSkillIds[j];
            actorList[index].battleInfo.BattleInfoRefreshLog();
        }
        
        // Queued entries are sorted by Frame, appended to SkillEntries and cleared. List.Sort is
        // not stable, so entries with equal frames may change order.
        if (actionLog.Count > 0)
        {
            actionLog.Sort(delegate (EffectParams l, EffectParams r)
            {
                return l.Frame.CompareTo(r.Frame);
            });
            
            SkillEntries.AddRange(actionLog);
            actionLog.Clear();
            if (!hasPendingBuffs)
            {
                hasPendingBuffs = true;
            }
        }
    }

    /// <summary>
    /// Copies the effect's primary and secondary id lists and activates them as actionIds and
    /// activeSecondaryFrames. Otherwise actionIds stays empty, and an Instant effect then applies
    /// nothing.
    /// </summary>
    private void LoadShotData(SkillSeedData seedData, int effectIndex)
    {
        shotFrameList.Clear();
        castSkillIds.Clear();
        // ToList makes copies, so later clearing of these lists leaves the seed data untouched.
        shotFrameList = seedData.effShotDataList[effectIndex].primaryIds.ToList();
        castSkillIds = seedData.effShotDataList[effectIndex].secondaryIds.ToList();
        hasShotData = false;
        actionIds.Clear();
        activeSecondaryFrames.Clear();
        // && binds tighter than ||, so the Manager group activates the lists even when they are
        // empty. Other groups need both lists to be non-empty.
        if (aiState == BattleAIManager.CasterGroup.Manager || shotFrameList.Count > 0 && castSkillIds.Count > 0)
        {
            hasShotData = true;
            actionIds = shotFrameList.ToList();
            activeSecondaryFrames = castSkillIds.ToList();
        }
        else
        {
            hasShotData = false;
        }
    }
}
