/*
 * Holds the shared types and helpers for queuing called skills and updating each unit's battle
 * skill state. QueueSkillCall resolves a skill link and registers the call through
 * RegistCallSkill. It then appends a PendingEffectEntry so that a later call with the same link in
 * the same list is skipped. Other helpers work in place on an ActorData's battleInfo: they shift
 * skill counters, replace or append skill index lists, and count skill and element usage. The
 * remaining helpers roll trigger chances, gather living target slots by group, and scale a value
 * by a percent that is partly randomized.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

using PELRINEX.Libs;

using EffectCatalog;

public partial class BattleSkillManager : PELRINEXMonoSingleton<BattleSkillManager>
{
    /// <summary>
    /// Describes one queued skill call. QueueSkillCall fills only CasterSlot, CasterGroup,
    /// SourceSlot and SkillId; the other fields keep their defaults.
    /// </summary>
    public class SkillRequest
    {
        public BattleAIManager.CasterGroup      CasterGroup;
        public int                              SkillId;
        public SkillFilter                      SkillType;
        public int                              TargetSlot;
        public int                              SourceSlot;
        public int                              Damage;
        public int                              Level;
        /// <summary>
        /// -1 is the default for a slot that has not been set, since slot indices taken from
        /// totalSlotIndex are used as real values.
        /// </summary>
        public int                              CasterSlot = -1;
        public int                              ParentSlot = -1;
    }

    /// <summary>
    /// An entry in the pending list passed to QueueSkillCall, which compares Request.SkillId to
    /// reject a second call with the same skill link.
    /// </summary>
    public class PendingEffectEntry
    {
        public SkillRequest                     Request;
        public BattleEventType                  CallType;
        public bool                             IsCompleted;
    }

    /// <summary>
    /// Carries the parameters of one effect application. The expression-bodied members below are
    /// read-only aliases over other fields, so setting the underlying field changes the alias too.
    /// </summary>
    public class EffectParams
    {
        public int                              Level;
        public int                              Power;
        public int                              Rate;
        public int                              Duration;
        public BattleEventType                  CallType;
        public BattleAIManager.CasterGroup      CasterGroup;
        public int                              Value;
        public int                              MinValue;
        public int                              Owner;
        public int                              CasterSlot;
        public int                              MaxValue;
        public ActionType                       Category;
        public int                              SkillSlot;
        public EffectTiming                     Timing;
        public EffType                          EffType;
        public CombatJudgement                  Target;
        public int                              ReferIdx;
        public int                              Damage;
        public int                              TurnValue;
        public int                              ReferEffIdx;
        public int                              SkillLink;
        public bool                             IsRandom;
        public int                              RandomRatio;
        public int                              Bonus;
        public ActiveEffect                     SourceEffect;
        public int                              LinkIdx;
        public int                              SkillIdx;
        public ActiveEffect                     TargetMode;
        public BattleLogType                    TriggerType;
        public bool                             IsAlive;
        public bool                             IsForced;
        /// <summary>
        /// -1 is the default until an order is assigned.
        /// </summary>
        public int                              Order = -1;
        /// <summary>
        /// Frame and EffectDuration both read RandomRatio, so they always return the same value.
        /// </summary>
        public int Frame => RandomRatio;
        public int TargetSlot => MaxValue;
        public int EffectPower => SkillSlot;
        public int EffectDuration => RandomRatio;
        public int Heal => ReferEffIdx;
        public int StaminaCost => SkillLink;
        public int TurnCount => Damage;
        public int StackCount => SkillIdx;
        public ActiveEffect EffectData => SourceEffect;
        public bool HasCorrection => IsRandom;
    }

    public class EffectSummary
    {
        public int                              Level;
        public int                              Power;
        public int                              Rate;
        public int                              Duration;
        public BattleEventType                  CallType;
        public BattleAIManager.CasterGroup      CasterGroup;
        public int                              Value;
        public int                              MinValue;
        public int                              Owner;
        public int                              CasterSlot;
        public int                              MaxValue;
        public int                              Weight;
    }

    /// <summary>
    /// Registers a skill call from casterData onto targetData and records it in pendingEffectList.
    /// When skillIdx is 0 the link is looked up from the target's skills; otherwise skillIdx is
    /// used directly. A link that is already pending makes the method return before anything is
    /// registered.
    /// </summary>
    public void QueueSkillCall(ActorData casterData, ActorData targetData, SkillFilter skillType, int skillLv, int skillIdx, ActiveEffect activeEffect, ref List<PendingEffectEntry> pendingEffectList)
    {
        var skillLink = 0;
        var skillEffType = EffType.None;

        // With skillIdx 0, the link becomes the Level of the target's first skill whose Definition
        // matches skillType. If no skill matches, the link stays 0.
        if (skillIdx == 0)
        {
            for (var i = 0; i < targetData.skillDataList.Count; ++i)
            {
                if (targetData.skillDataList[i].Definition == skillType)
                {
                    skillLink = targetData.skillDataList[i].Level;
                    break;
                }
            }
        }
        else
        {
            skillLink = skillIdx;
        }

        // This duplicate check runs before RegistCallSkill, so a repeated link neither registers
        // again nor adds a second entry. A link of 0 also counts, so once one unresolved call is
        // pending, every later one in the same list is skipped.
        for (var i = 0; i < pendingEffectList.Count; ++i)
        {
            if (pendingEffectList[i].Request.SkillId == skillLink)
                return;
        }

        // Only normal and ultimate skills map to a call effect type; any other skillType is
        // registered with EffType.None.
        if (skillType == SkillFilter.NormalSkill)
            skillEffType = EffType.Call_NormalSkill;
        else if (skillType == SkillFilter.UltimateSkill)
            skillEffType = EffType.Call_UltimateSkill;

        // The caster slot is passed both as the first argument and again near the end, together
        // with the ActiveEffect that caused the call.
        RegistCallSkill(casterData.totalSlotIndex,
            targetData.totalSlotIndex,
            ActionType.Normal,
            -1,
            EffectTiming.Instant,
            skillEffType,
            CombatJudgement.Normal,
            0,
            0,
            skillLink,
            skillLv,
            skillLv,
            null,
            -1, casterData.totalSlotIndex, activeEffect);

        // The recorded request is keyed by the target, because the target is the unit that
        // performs the called skill. SourceSlot holds the skill level, not a slot.
        pendingEffectList.Add(new PendingEffectEntry()
        {
            Request = new SkillRequest()
            {
                CasterSlot = targetData.totalSlotIndex,
                CasterGroup = targetData.casterGroup,
                SourceSlot = skillLv,
                SkillId = skillLink,
            },
            CallType = BattleEventType.CallSkill,
            IsCompleted = false,
        });
    }

    private void ShiftSkillCounters(ActorData actorData)
    {
        // The current values must be copied into the _Old fields before skillCounter is zeroed.
        // The trigger counter is copied but left as it is.
        actorData.battleInfo.skillCounter_Old = actorData.battleInfo.skillCounter;
        actorData.battleInfo.skillCounter_Trigger_Old = actorData.battleInfo.skillCounter_Trigger;
        actorData.battleInfo.skillCounter = 0;
    }
    /// <summary>
    /// 유닛의 스킬 결과 정보를 초기화
    /// </summary>
    private void RefreshSkillList(ActorData actorData)
    {
        // Clear empties the list object held until now, and the next line replaces it with a new
        // copy. Any other reference to the old list therefore sees it emptied.
        actorData.battleInfo.prevSkillIdxList.Clear();
        actorData.battleInfo.prevSkillIdxList = actorData.battleInfo.triggerOnlySkillIdxList.ToList();
        // usedSkillIdxList is only appended to here, so it builds up across calls and can hold
        // repeated indices.
        actorData.battleInfo.usedSkillIdxList.AddRange(actorData.battleInfo.triggerOnlySkillIdxList);
    }
    /// <summary>
    /// 유닛의 스킬 결과 정보를 초기화
    /// </summary>
    private void SetSkillList(ActorData actorData, List<int> skillIdxList)
    {
        actorData.battleInfo.triggerOnlySkillIdxList.Clear();
        // A copy is stored, so later changes to the caller's skillIdxList do not reach the unit.
        actorData.battleInfo.triggerOnlySkillIdxList = skillIdxList.ToList();

        // One true is appended on every call, so skillBoolTriggerList grows by one entry each time
        // while the prev list is emptied.
        actorData.battleInfo.skillBoolTriggerList.Add(true);
        actorData.battleInfo.prevSkillBoolTriggerList.Clear();

        actorData.battleInfo.skillTriggerCounter = 0;
    }

    private void AddSkillUsingLogForBattleLog(ActorData actorData, ActorData targetData, SkillFilter skillType)
    {
        // Usage counters change only when castCount is 0 and the battle is enabled. The line at
        // the end of the method runs in every case.
        if (castCount == 0 && battleEnabled)
        {
            // Each case sets a casting flag and increments a count on the caster, and sets a
            // called flag and increments a count on the target. Skill types without a case leave
            // both units unchanged.
            switch (skillType)
            {
                case SkillFilter.NormalSkill:
                    actorData.battleInfo.isNormalSkillCasting = true;
                    actorData.battleInfo.normalSkillCount++;
                    targetData.battleInfo.isCalledNormalSkill = true;
                    targetData.battleInfo.calledNormalSkillCount++;
                    break;
                case SkillFilter.UltimateSkill:
                    actorData.battleInfo.isUltimateSkillCasting = true;
                    actorData.battleInfo.ultimateSkillCount++;
                    targetData.battleInfo.isCalledUltimateSkill = true;
                    targetData.battleInfo.calledUltimateSkillCount++;
                    break;
                case SkillFilter.AwakenExpSkill:
                    actorData.battleInfo.isAwakenExpSkillCasting = true;
                    actorData.battleInfo.awakenExpSkillCount++;
                    targetData.battleInfo.isCalledAwakenExpSkill = true;
                    targetData.battleInfo.calledAwakenExpSKillCount++;
                    break;
                case SkillFilter.AwakenPassiveSkill:
                    actorData.battleInfo.isAwakenPassiveSkillCasting = true;
                    actorData.battleInfo.awakenPassiveSkillCount++;
                    targetData.battleInfo.isCalledAwakenPassiveSkill = true;
                    targetData.battleInfo.calledAwakenPassiveSKillCount++;
                    break;
                case SkillFilter.UniqueSkill:
                    actorData.battleInfo.isUniqueSkillCasting = true;
                    actorData.battleInfo.uniqueSkillCount++;
                    targetData.battleInfo.isCalledUniqueSkill = true;
                    targetData.battleInfo.calledUniqueSkillCount++;
                    break;
                // Manager skills only mark the target; the caster's counters are left untouched.
                case SkillFilter.ManagerSkill:
                    targetData.battleInfo.isCalledManagerSkill = true;
                    targetData.battleInfo.calledManagerSkillCount++;
                    break;
            }

            // Element stats follow the caster's unitType and are applied to both units. For
            // example, a Fire caster increments fireUnitCount on itself and calledFireUnitCount on
            // the target.
            switch (actorData.baseData.unitType)
            {
                case ElementType.Fire:
                    actorData.battleInfo.isFireUnitCasting = true;
                    actorData.battleInfo.fireUnitCount++;
                    targetData.battleInfo.isCalledFireUnit = true;
                    targetData.battleInfo.calledFireUnitCount++;
                    break;
                case ElementType.Water:
                    actorData.battleInfo.isWaterUnitCasting = true;
                    actorData.battleInfo.waterUnitCount++;
                    targetData.battleInfo.isCalledWaterUnit = true;
                    targetData.battleInfo.calledWaterUnitCount++;
                    break;
                case ElementType.Wood:
                    actorData.battleInfo.isWoodUnitCasting = true;
                    actorData.battleInfo.woodUnitCount++;
                    targetData.battleInfo.isCalledWoodUnit = true;
                    targetData.battleInfo.calledWoodUnitCount++;
                    break;
                case ElementType.Light:
                    actorData.battleInfo.isLightUnitCasting = true;
                    actorData.battleInfo.lightUnitCount++;
                    targetData.battleInfo.isCalledLightUnit = true;
                    targetData.battleInfo.calledLightUnitCount++;
                    break;
                case ElementType.Dark:
                    actorData.battleInfo.isDarkUnitCasting = true;
                    actorData.battleInfo.darkUnitCount++;
                    targetData.battleInfo.isCalledDarkUnit = true;
                    targetData.battleInfo.calledDarkUnitCount++;
                    break;
            }
        }

        // Records the target's slot on the caster whether or not the counters above were updated.
        actorData.battleInfo.priorityBuffCheckData_ChangedIndex = targetData.totalSlotIndex;
    }

    /// <summary>
    /// Picks one stored value for each log type and returns what ShuffleTables.IsSuccess gives for
    /// it. Any log type not listed returns false without a roll.
    /// </summary>
    public bool IsTriggerSatisfied(BattleLogType checkWindowType)
    {
        switch (checkWindowType)
        {
            case BattleLogType.Encounter_Normal:
                return ShuffleTables.IsSuccess(DefenseBonusRate);
            case BattleLogType.Encounter_Ally_Link:
                return ShuffleTables.IsSuccess(DefeatEventId);
            case BattleLogType.Encounter_Enemy_Link:
                return ShuffleTables.IsSuccess(BuffBonusRate);
            case BattleLogType.Victory:
                return ShuffleTables.IsSuccess(AttackBonusRate);
            case BattleLogType.Defeat:
                return ShuffleTables.IsSuccess(AllyLinkEventId);
            case BattleLogType.Stay:
                return ShuffleTables.IsSuccess(DebuffBonusRate);
            case BattleLogType.Activate_Eff:
                return ShuffleTables.IsSuccess(ActivateEffEventId);
            case BattleLogType.AwakenExp_Up:
                return ShuffleTables.IsSuccess(AwakenExpUpEventId);
            case BattleLogType.DieAlly:
                return ShuffleTables.IsSuccess(DieAllyEventId);
            case BattleLogType.DieEnemy:
                return ShuffleTables.IsSuccess(BattleTurn);
            case BattleLogType.DeadlyAttack:
                return ShuffleTables.IsSuccess(ActionPoints);
            case BattleLogType.DeadlyShot:
                return ShuffleTables.IsSuccess(CurrentActorId);
        }

        return false;
    }

    /// <summary>
    /// Appends to enemyList without clearing it first, so the caller controls the starting
    /// contents. Only units that are alive are added, and the unit at skipTargetSlot is always left
    /// out.
    /// </summary>
    public void CollectTargets(ref List<int> enemyList, List<ActorData> totalUnitList, BattleAIManager.CasterGroup attackGroup, int skipTargetSlot, bool findSameGroup)
    {
        for (var i = 0; i < totalUnitList.Count; ++i)
        {
            if (skipTargetSlot == totalUnitList[i].totalSlotIndex)
            {
                continue;
            }

            // With findSameGroup set, allies of attackGroup are gathered; without it, every unit
            // outside that group is gathered.
            if (findSameGroup)
            {
                if (totalUnitList[i].casterGroup == attackGroup && totalUnitList[i].isAlive)
                {
                    enemyList.Add(totalUnitList[i].totalSlotIndex);
                }
            }
            else
            {
                if (totalUnitList[i].casterGroup != attackGroup && totalUnitList[i].isAlive)
                {
                    enemyList.Add(totalUnitList[i].totalSlotIndex);
                }
            }
        }
    }

    /// <summary>
    /// Adds a fixed percent share of hp and a random part of the span between percent and
    /// randomRatio, scaled by ShuffleTables.GetRandomRatio() over 100. Example: hp 1000, percent
    /// 20, randomRatio 50 and a roll of 40 give 200 + 300 × 40 / 100 = 320. Each division
    /// truncates.
    /// </summary>
    private long CalculateRatio(long hp, int percent, int randomRatio)
    {
        return hp * percent / 100 + (hp * (randomRatio - percent) / 100) * ShuffleTables.GetRandomRatio() / 100;
    }

    /// <summary>
    /// Uses the same formula in int arithmetic, so value × percent and value × (randomRatio −
    /// percent) must fit in an int. Example: 500, 10, 30 and a roll of 50 give 50 + 100 × 50 / 100
    /// = 100.
    /// </summary>
    private int CalculateIntRatio(int value, int percent, int randomRatio)
    {
        return value * percent / 100 + (value * (randomRatio - percent) / 100) * ShuffleTables.GetRandomRatio() / 100;
    }
}
